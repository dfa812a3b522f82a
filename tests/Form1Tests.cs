/*
 * Runs Form1 end to end under xUnit. Each test gets a new window that is already shown, plus its
 * own temporary folder, and writes its store file as markup text. Private fields and methods of
 * the window are reached by reflection. Work the window finishes later is awaited by Pump, which
 * spins the message loop until a condition holds or 60 seconds pass, and MessageBoxesShown closes
 * and counts any message boxes met on the way. Tests that select, export or upload messages call
 * Open first, because it loads the store and the folder list those steps read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Microsoft.Exchange.WebServices.Data;
using TalveVex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalveVex.Tests
{
    /// <summary>
    /// Drives the main window the way the program joins it: a store written by the test is opened
    /// through frm_FormClosed, and the jobs run on the window's own workers.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// A new GUID folder per test instance, so tests never share files and Dispose can delete
        /// the whole tree at once.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "TalveVexTests", Guid.NewGuid().ToString("N"));
        private readonly Form1 form;

        public Form1Tests()
        {
            // Installed before the form is built, so work posted back through the current
            // synchronization context lands on this test thread, where Pump's Application.DoEvents
            // runs it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Directory.CreateDirectory(dir);
            form = new Form1();
            // Showing the form creates its window handle, which BeginInvoke and the live tree and
            // list controls need.
            form.Show();
        }

        public void Dispose()
        {
            // The form goes first so the window is gone before its store file and the folder are
            // deleted recursively.
            form.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Finds public or non-public instance methods by name alone, so an overloaded name would
        /// make GetMethod throw. Invoke wraps any exception the method throws in a
        /// TargetInvocationException, which the CreatePST test relies on.
        /// </summary>
        private object Call(string name, params object[] args) =>
            typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form, args);

        /// <summary>
        /// Only non-public instance fields are found; for any other name GetField gives null, and
        /// Get then throws NullReferenceException.
        /// </summary>
        private FieldInfo Field(string name) => typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

        private T Get<T>(string name) => (T)Field(name).GetValue(form);

        /// <summary>
        /// Polls done every 10 ms while DoEvents runs queued messages and posted callbacks, and
        /// fails the test once 60 seconds have passed.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "the job did not finish");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Runs the job, closes each message box it shows on any thread, and counts them.</summary>
        private static int MessageBoxesShown(Action job)
        {
            // A set, so a box seen again on later ticks before it has closed is counted once;
            // boxes.Add inside Where also keeps it from being closed twice.
            System.Collections.Generic.HashSet<Form> boxes = new System.Collections.Generic.HashSet<Form>();
            // A Windows Forms timer ticks only while this thread pumps messages, such as during
            // Pump or a modal loop inside job.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50, Enabled = true })
            {
                timer.Tick += delegate
                {
                    // ToList takes a snapshot first, because closing a form changes
                    // Application.OpenForms. Close is sent with BeginInvoke so it runs on the
                    // thread that owns the box.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && boxes.Add(f)).ToList())
                        box.BeginInvoke(new MethodInvoker(box.Close));
                };
                job();
            }
            return boxes.Count;
        }

        /// <summary>
        /// Messages(2) gives subjects Message 1 and Message 2 with the same sender, recipient and
        /// date. Any attachment markup goes inside each message element.
        /// </summary>
        private static string Messages(int count, string attachment = "") => string.Concat(Enumerable.Range(1, count).Select(i =>
            "<message subject='Message " + i + "' from='ann@example.com' to='bob@example.com' date='2024-03-01T09:30:00'><body>Text " + i + "</body>" + attachment + "</message>"));

        /// <summary>Writes a store to test.pst and opens it as File ▸ Open does.</summary>
        private TreeNode Open(string folders)
        {
            // Every call rewrites the same test.pst, so a second Open, or a later write to that
            // path, replaces the store the window reads.
            string path = Path.Combine(dir, "test.pst");
            File.WriteAllText(path, "<store>" + folders + "</store>");
            // Passes a load dialog with FileName set in the sender slot, as the closing open
            // dialog would, and null event args.
            Call("frm_FormClosed", new BrowseLoadDialog { FileName = path }, null);
            TreeView tree = Get<TreeView>("treeView1");
            // The tree is disabled while the store loads, so waiting for Enabled means loading has
            // ended.
            Pump(() => tree.Enabled);
            return tree.Nodes[0];
        }

        /// <summary>
        /// Each name is preceded by the separator, so FolderPath("Inbox", "Projects") gives
        /// \Inbox\Projects on Windows.
        /// </summary>
        private static string FolderPath(params string[] names) => string.Concat(names.Select(n => Path.DirectorySeparatorChar + n));

        [Fact]
        public void OpenPst_ShowsEveryFolderCheckedWithItsIconAndCount()
        {
            TreeNode root = Open("<folder name='Inbox'>" + Messages(2) + "<folder name='Old' /></folder><folder name='Calendar' class='IPF.Appointment'>" + Messages(1) + "</folder>");

            // A count is shown as the name, two spaces, then ( n ). Old holds no messages and is
            // expected as a bare name.
            Assert.Equal(new[] { "Inbox  ( 2 )", "Calendar  ( 1 )" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Old", root.Nodes[0].Nodes[0].Text);
            // Inbox's 5 agrees with CheckMsgIconType("Inbox", "IPF.Note") in the icon rule test.
            Assert.Equal(new[] { 5, 2 }, root.Nodes.Cast<TreeNode>().Select(n => n.ImageIndex));
            Assert.All(Get<System.Collections.Generic.List<clsFolderList>>("FolderInfoList"), f => Assert.True(f.TreeNode.Checked));
            // Three entries are Inbox, Old and Calendar; the root node is not among them.
            Assert.Equal(3, Get<System.Collections.Generic.List<clsFolderList>>("FolderInfoList").Count);
        }

        [Fact]
        public void SelectFolder_ListsItsMessagesWithTheirIcons()
        {
            TreeNode root = Open("<folder name='Inbox'>" + Messages(1) + Messages(1, "<attachment name='plan.pdf' type='application/pdf'>JVBERg==</attachment>") + "</folder>");
            BrightIdeasSoftware.FastObjectListView list = Get<BrightIdeasSoftware.FastObjectListView>("olvMessages");

            Get<TreeView>("treeView1").SelectedNode = root.Nodes[0];
            Pump(() => form.Enabled && list.Items.Count == 2);

            // Skip(2) passes over the first two columns. Then sender, subject and a date in
            // yyyy-MM-dd HH:mm form are expected.
            Assert.Equal(new[] { "ann@example.com", "Message 1", "2024-03-01 09:30" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(2).Select(s => s.Text));
            // A message with no attachment gets -1 for both icons. A string is an image key. With
            // the stub's GetImage, a string key is looked up in SmallImageList, while -1 gives no
            // image.
            Assert.Equal(-1, Call("CheckAttachmentIcon", list.Items[0].Tag));
            Assert.Equal(-1, Call("GetFTIcon", list.Items[0].Tag));
            Assert.Equal("attachment_24_16.png", Call("CheckAttachmentIcon", list.Items[1].Tag));
            Assert.Equal("pdf_24_16.png", Call("GetFTIcon", list.Items[1].Tag));
        }

        [Fact]
        public void CheckMsgIconType_FirstMatchingRuleWins()
        {
            Assert.Equal(5, Call("CheckMsgIconType", "Inbox", "IPF.Note"));
            Assert.Equal(12, Call("CheckMsgIconType", "Sent", ""));
            Assert.Equal(4, Call("CheckMsgIconType", "Reports", "book.xlsx"));
            Assert.Equal(3, Call("CheckMsgIconType", "Contacts", ""));
            // Follow up gets 7 for its task class. Projects with IPF.Note gets 0, while Inbox with
            // the same class gets 5, so the folder name decides those two.
            Assert.Equal(7, Call("CheckMsgIconType", "Follow up", "IPF.Outlook.Task"));
            // Suggested Contacts expects 13 even though the name contains Contacts, which alone
            // gives 3.
            Assert.Equal(13, Call("CheckMsgIconType", "Suggested Contacts", ""));
            Assert.Equal(0, Call("CheckMsgIconType", "Projects", "IPF.Note"));
        }

        [Fact]
        public void FileTypeAndAttachmentIcons_FollowTheirRules()
        {
            Func<string, object> type = t => Call("GetFTIcon", new ExMailHeaderClass { szTYPE = t });
            // The extension is matched without regard to case. Szs strings here join a file name
            // and a MIME type.
            Assert.Equal("pdf_24_16.png", type("a.PDF"));
            Assert.Equal("excel_24_16.png", type("a.xlsx application/vnd.ms-excel"));
            Assert.Equal("word_24_16.png", type("a.docx"));
            Assert.Equal("image_24_16.png", type("a.png image/png"));
            // Video falls under the message icon, and any other type gets the other icon.
            Assert.Equal("message_24_16.png", type("a.mp4 video/mp4"));
            Assert.Equal("other_24_16.png", type("a.txt text/plain"));
            // The null is wrapped in an array, because a lone null would bind to the params array
            // itself and Invoke would then see no arguments.
            Assert.Equal(-1, Call("GetFTIcon", new object[] { null }));

            // A header whose status is left unset still gets the attachment icon; the expectations
            // here give -1 only for "no-attachment".
            Assert.Equal("attachment_24_16.png", Call("CheckAttachmentIcon", new ExMailHeaderClass()));
            Assert.Equal(-1, Call("CheckAttachmentIcon", new ExMailHeaderClass { szATTSTAT = "no-attachment" }));
        }

        [Fact]
        public void ExportToPst_WritesTheCheckedFoldersAndTheirMessages()
        {
            TreeNode root = Open("<folder name='Projects'>" + Messages(2) + "<folder name='Plans'>" + Messages(1) + "</folder></folder><folder name='Archive'>" + Messages(4) + "</folder>");
            // Unchecking Archive must keep its four messages out of the export.
            root.Nodes[1].Checked = false;
            Field("szExportPSTName").SetValue(form, "test");
            string outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outDir);

            // The 3 expected matches the messages in the checked folders, 2 in Projects plus 1 in
            // Plans. The file is named from szExportPSTName plus .pst.
            Assert.Equal(3, form.ExportCheckedFoldersToPST(outDir));

            Assert.True(Get<bool>("exportCompleted"));
            using (PersonalStorage exported = PersonalStorage.FromFile(Path.Combine(outDir, "test.pst")))
            {
                FolderInfo projects = exported.RootFolder.EnumerateFolders().Single(f => f.DisplayName == "Projects");
                Assert.Equal(2, projects.ContentCount);
                Assert.Equal(1, projects.EnumerateFolders().Single(f => f.DisplayName == "Plans").ContentCount);
                Assert.DoesNotContain(exported.RootFolder.EnumerateFolders(), f => f.DisplayName == "Archive");
                // Messages are expected in source order, so the first item is Message 1.
                Assert.Equal("Message 1", exported.ExtractMessage(projects.GetContents()[0]).Subject);
            }
        }

        [Fact]
        public void GetPstPath_AddsATimeKeyWhenTheFileExists()
        {
            Field("szExportFolder").SetValue(form, dir);
            Field("szExportPSTName").SetValue(form, "test");
            string first = (string)Call("getPSTPath", dir);
            // An empty file is enough to make the first path taken.
            File.WriteAllText(first, "");

            string second = (string)Call("getPSTPath", dir);

            // The second path must differ from the first, must not exist yet and must keep the
            // .pst extension.
            Assert.NotEqual(first, second);
            Assert.False(File.Exists(second));
            Assert.EndsWith(".pst", second);
        }

        [Fact]
        public void NewFileCreated_ChoosesTheContainerClassOfNewFolders()
        {
            // CreatePST must fill oPST before NewFileCreated can add folders to its root.
            Call("CreatePST", Path.Combine(dir, "new.pst"), "");
            FolderInfo root = Get<PersonalStorage>("oPST").RootFolder;

            // A nested path creates the missing parent Events as well, and both folders get
            // IPF.Note.
            Call("NewFileCreated", "Events" + Path.DirectorySeparatorChar + "Accommodation", "Accommodation");
            Call("NewFileCreated", "Drafts", "");
            Call("NewFileCreated", "Contacts", "Team");

            FolderInfo events = root.EnumerateFolders().Single(f => f.DisplayName == "Events");
            Assert.Equal("IPF.Note", events.ContainerClass);
            Assert.Equal("IPF.Note", events.EnumerateFolders().Single().ContainerClass);
            Assert.Equal("IPF.Note", root.EnumerateFolders().Single(f => f.DisplayName == "Drafts").ContainerClass);
            // Contacts with the second argument Team is expected to get IPF.Appointment.
            Assert.Equal("IPF.Appointment", root.EnumerateFolders().Single(f => f.DisplayName == "Contacts").ContainerClass);
        }

        [Fact]
        public void CreatePst_LeavesAnUnreadableFileAsItIs()
        {
            string path = Path.Combine(dir, "broken.pst");
            File.WriteAllText(path, "not a store");

            // The failure arrives wrapped in TargetInvocationException because of reflection. The
            // file's text must be left as it was, so an unreadable file is not overwritten.
            Assert.Throws<TargetInvocationException>(() => Call("CreatePST", path, "broken"));

            Assert.Equal("not a store", File.ReadAllText(path));
        }

        [Fact]
        public void ExportToMicrosoft365_UploadsTheCheckedFoldersUpToTheTrialLimit()
        {
            // Inbox holds 33 messages, but only 31 are expected to arrive in the mailbox.
            TreeNode root = Open("<folder name='Inbox'>" + Messages(33) + "</folder><folder name='Archive'>" + Messages(1) + "</folder>");
            root.Nodes[1].Checked = false;
            string mailbox = Path.Combine(dir, "mailbox");

            // The mailbox URL is a local folder. The assertions read each uploaded folder as a
            // subdirectory holding .eml files.
            form.ExportToMicrosoft365(new ExchangeService { Url = new Uri(mailbox), Credentials = new WebCredentials("bob@example.com", "secret") });
            // The progress form searchMsgForm is disposed when the upload ends, so the test waits
            // for that.
            Pump(() => Get<AlertForm>("searchMsgForm").IsDisposed);

            Assert.Equal(31, Directory.GetFiles(Path.Combine(mailbox, "Inbox"), "*.eml").Length);
            Assert.False(Directory.Exists(Path.Combine(mailbox, "Archive")));
            Assert.True(Get<TreeView>("treeView1").Enabled);

            // A store that can no longer be read is reported, and the tree comes back.
            File.WriteAllText(Path.Combine(dir, "test.pst"), "not a store");
            Assert.Equal(1, MessageBoxesShown(() =>
            {
                form.ExportToMicrosoft365(new ExchangeService { Url = new Uri(mailbox), Credentials = new WebCredentials("bob@example.com", "secret") });
                Pump(() => Get<AlertForm>("searchMsgForm").IsDisposed);
            }));
            Assert.True(Get<TreeView>("treeView1").Enabled);
        }

        [Fact]
        public void UploadEml_ReportsAFailedSaveAndRemovesTheTemporaryFile()
        {
            Open("<folder name='Inbox'>" + Messages(1) + "</folder>");
            PersonalStorage pst = Get<PersonalStorage>("PST");
            ExchangeService service = new ExchangeService { Url = new Uri(Path.Combine(dir, "mailbox")) };
            Field("service").SetValue(form, service);
            Folder gone = (Folder)Call("FindOrCreateMailboxFolder", FolderPath("Gone"), "IPF.Note");
            // The folder's directory is deleted, so saving a message into it fails.
            Directory.Delete(Path.Combine(dir, "mailbox", "Gone"), true);
            string temp = Get<string>("tempAssemblyFolder");
            // The temporary files are counted now, so the test can check that the upload's own
            // temporary file is gone again.
            int before = Directory.GetFiles(temp).Length;
            MapiMessage message = pst.ExtractMessage(pst.RootFolder.EnumerateFolders().Single().GetContents()[0]);

            Assert.Equal(1, MessageBoxesShown(() => Call("UploadEml", gone.Id, message)));
            Assert.Equal(before, Directory.GetFiles(temp).Length);
        }

        [Fact]
        public void MailboxFolderWalk_ReusesFoldersAndCreatesTheMissingOnes()
        {
            string mailbox = Path.Combine(dir, "mailbox");
            ExchangeService service = new ExchangeService { Url = new Uri(mailbox) };
            Field("service").SetValue(form, service);
            Folder inbox = new Folder(service) { DisplayName = "Inbox", FolderClass = "IPF.Note" };
            // Inbox exists beforehand under the message folder root, so the walk should reuse it
            // rather than add a second one.
            inbox.Save(Folder.Bind(service, WellKnownFolderName.MsgFolderRoot).Id);

            Folder reached = (Folder)Call("FindOrCreateMailboxFolder", FolderPath("Inbox", "Projects", "2024"), "IPF.Note");

            Assert.Equal("2024", reached.DisplayName);
            // Only one top-level directory may exist, which shows Inbox was reused. Projects and
            // 2024 are created beneath it, and the deepest folder is returned.
            Assert.Equal(new[] { "Inbox" }, Directory.GetDirectories(mailbox).Select(Path.GetFileName));
            Assert.True(Directory.Exists(Path.Combine(mailbox, "Inbox", "Projects", "2024")));
        }

        [Fact]
        public void MinimizeButton_KeepsTheWindowOpen()
        {
            // The click handler is called directly with null sender and empty args.
            Call("btnMinimize_Click", null, EventArgs.Empty);

            Assert.False(form.IsDisposed);
            Assert.Contains(form, Application.OpenForms.Cast<Form>());
        }

        [Fact]
        public void LicenceDialog_RefusesAKeyAndKeepsTheTrialState()
        {
            string status = null;
            // The timer starts before the call below. status is read right after that call, so the
            // call is expected to stay in the dialog's message loop until this handler closes it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // The handler returns until the dialog is open, then stops the timer so it acts
                // only once.
                Form dialog = Application.OpenForms.OfType<NJP71UOvGlW3nLTV7Q.Qa4I7SJA0vWjCXTFBw>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                // Single requires exactly one text box and one button on the dialog; otherwise the
                // tick throws.
                dialog.Controls.OfType<TextBox>().Single().Text = "ABCD-1234-EFGH";
                dialog.Controls.OfType<Button>().Single().PerformClick();
                // All label texts are joined with "|" so the assertion can search them for
                // "refused", the word in the reply of the LicenceServer stub, which refuses every
                // key.
                status = string.Join("|", dialog.Controls.OfType<Label>().Select(l => l.Text));
                dialog.Close();
            };
            timer.Start();

            Call("KwnS3V8ao", null, EventArgs.Empty);

            Assert.Contains("refused", status);
            // A refused key must leave NYyoPPq5tc equal to what
            // ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(28) returns.
            Assert.Equal(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(28), Get<string>("NYyoPPq5tc"));
        }
    }
}
