/*
 * Copies the checked folders of the open source PST, with their messages, into a new PST file and
 * reports how many messages were copied. ExportCheckedFoldersToPST stores the export folder, gets
 * a file name from getPSTPath and opens the target through CreatePST, which puts the store in the
 * shared oPST field. For each checked folder, NewFileCreated builds the folder chain with a chosen
 * container class. Folderpath then walks the same path and leaves the last folder in the shared
 * FolderInfo field, which receives the messages. ClosePST disposes the target store at the end,
 * and the remaining handlers exit, minimize or start the PST browse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using BrightIdeasSoftware;
using System.Net.Mail;
using Microsoft.Exchange.WebServices.Data;
using System.Net.Security;
using Aspose.Email;
using System.Management;
using System.Security.Permissions;

namespace TalveVex
{
    public partial class Form1 : Form
    {
        private void btnexit1_Click(object sender, EventArgs e)
        {
            // Application.Exit closes every open form and ends the message loop, not only this
            // window.
            Application.Exit();
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void SelectPST(object sender, EventArgs e)
        {
            // Reuses the menu's browse handler so the button and the menu item take the same path.
            miBrowsePST_Click(null, null);
        }

        //opens the pst file or creates a new one when it is missing
        private void CreatePST(string pstPath, string displayName)
        {
            // A missing file is created in Unicode format; an existing one is opened for writing
            // so folders can be added.
            // A failure to open it, such as a corrupt or locked file, goes to the caller and the
            // file is left as it is.
            if (!File.Exists(pstPath))
            {
                oPST = PersonalStorage.Create(pstPath, FileFormatVersion.Unicode);
            }
            else
            {
                oPST = PersonalStorage.FromFile(pstPath, true);
            }

            // An empty display name leaves the store name unchanged and adds no predefined
            // folders.
            if (displayName != "")
            {
                oPST.Store.ChangeDisplayName(displayName);
                // The folders are created one after another inside one try, so the first failure
                // skips all the rest. For example, if Inbox throws, Outbox through Deleted Items
                // are not created.
                try
                {
                    oPST.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                    oPST.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
                    oPST.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox);
                    oPST.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments);
                    oPST.CreatePredefinedFolder("Tasks", StandardIpmFolder.Tasks);
                    oPST.CreatePredefinedFolder("Notes", StandardIpmFolder.Notes);
                    oPST.CreatePredefinedFolder("Deleted Items", StandardIpmFolder.DeletedItems);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Exports the checked folders of the open PST, with their messages, into a new PST in
        /// exportFolder named after the open one, and returns the number of messages written.
        /// </summary>
        public int ExportCheckedFoldersToPST(string exportFolder)
        {
            int total = 0;
            // getPSTPath builds its name from szExportFolder and szExportPSTName, so this field
            // must be set before the call on the next line.
            szExportFolder = exportFolder;
            CreatePST(getPSTPath(exportFolder), szExportPSTName);
            // Only folders whose tree node is ticked are exported, in the order of FolderInfoList.
            foreach (clsFolderList item in FolderInfoList.Where(f => f.TreeNode.Checked))
            {
                // Removing the leading separator keeps Split from making an empty first segment.
                // For example, "\Top\Inbox" becomes "Top\Inbox", which splits into "Top" and
                // "Inbox".
                string path = item.folderInfo.RetrieveFullPath().TrimStart(Path.DirectorySeparatorChar);
                // This creates any missing folders with a container class chosen from the display
                // name. Folderpath then only finds the same chain and sets the FolderInfo field
                // that the loop below writes to.
                NewFileCreated(path, item.folderInfo.DisplayName);
                Folderpath(path);
                foreach (MessageInfo messageInfo in item.folderInfo.GetContents())
                {
                    // FolderInfo here is the field that Folderpath set. ExtractMessage loads the
                    // full message from the source store, and each added message raises the total
                    // by one.
                    FolderInfo.AddMessage(PST.ExtractMessage(messageInfo));
                    total++;
                }
            }
            // The target store is closed before the completion flag is set.
            ClosePST();
            exportCompleted = true;
            return total;
        }

        private void ClosePST()
        {
            try
            {
                // Any exception from Dispose is swallowed, so the export still returns its count.
                oPST.Dispose();
            }
            catch
            {
            }
        }

        public string getPSTPath(string SelectedFolder)
        {
            string strTheCompleteFileName = szExportFolder + @"\" + szExportPSTName + ".pst";
            //timeKey is used to create a new pst file when an existing pst is selcted
            if (File.Exists(strTheCompleteFileName))
            {
                // The timestamp comes from the current culture's date format. Slashes,
                // backslashes, spaces and colons are removed so the text can go into a file name,
                // and any other characters the format uses stay in it.
                string timeKey = Convert.ToString(DateTime.Now);
                timeKey = timeKey.Replace(@"/", "");
                timeKey = timeKey.Replace(@"\", "");
                timeKey = timeKey.Replace(@" ", "");
                timeKey = timeKey.Replace(@":", "");
                strTheCompleteFileName = szExportFolder + @"\" + szExportPSTName + timeKey + ".pst";
            }
            return strTheCompleteFileName;

        }

        private string NewFileCreated(string folderPath, string selectedFolder)
        {
            // Each path segment is one folder level below the store root.
            string[] docPath = folderPath.Split(Path.DirectorySeparatorChar);
            // Business folder names map to a standard folder type that is passed to AddSubFolder
            // as its container class (IPF.*) for new folders; the first matching branch wins.
            if (selectedFolder == "Registrations Confirmed Contractor" || selectedFolder.ToLower().Contains("private (contractor)") || selectedFolder.ToLower().Contains("contractor (private)"))
            {
                selectedFolder = "Outbox";//Contractor
            }
            else if (selectedFolder == "Exhibitors Registrations Confirmed" || selectedFolder == "Exhibitors (Private)" || selectedFolder.ToLower().Contains("Exhibitors (Private)") || selectedFolder.ToLower().Contains("exhibitor"))
            {
                selectedFolder = "Sent Items";//Exhibitors
            }
            else if (selectedFolder == "Accommodation" || selectedFolder == "Accommodation (Private)" || selectedFolder.ToLower().Contains("accommodation (private)"))
            {
                selectedFolder = "Inbox";//Accommodation
            }
            else if (selectedFolder == "Countdown" || selectedFolder == "Countdown (Private)" || selectedFolder.ToLower().Contains("countdown"))
            {
                // For example, "Countdown (Private)" maps to Journal, so folders created later get
                // IPF.Journal.
                selectedFolder = "Journal";//Countdown
            }
            else if (selectedFolder == "Press General" || selectedFolder == "Press (Private)" || selectedFolder.ToLower().Contains("press (private)"))
            {
                selectedFolder = "Deleted Items";//Press
            }
            // The walk starts at the root and moves down one level for each segment, finding or
            // creating that folder.
            FolderInfo fInboxFolder = oPST.RootFolder;
            foreach (string splits in docPath)
            {
                if (oPST != null)
                {
                    // If a lookup or creation throws, the current folder stays where it was, and
                    // later segments are added under it.
                    try
                    {
                        IEnumerable<FolderInfo> subFolders = fInboxFolder.EnumerateFolders();
                        bool exists = false;
                        foreach (FolderInfo folderInfo in subFolders)
                        {
                            // The search does not stop at the first match, so if two subfolders
                            // share a name, the last one listed is used.
                            if (folderInfo.DisplayName == splits)
                            {
                                exists = true;
                                fInboxFolder = folderInfo;
                            }
                        }
                        if (!exists)
                        {
                            // A "Contacts" segment always sets the folder type to Calendar.
                            // Because selectedFolder is not reset, every deeper new folder also
                            // becomes an appointment folder.
                            if (splits == "Contacts")
                            {
                                selectedFolder = "Calendar";
                            }
                            else if (selectedFolder == "")
                            {
                                // This mapping is used only when the display name was empty. Once
                                // set, the value carries over to deeper segments.
                                if (splits == "Calendar")
                                {
                                    selectedFolder = "Calendar";
                                }
                                else if (splits == "Inbox")
                                {
                                    selectedFolder = "Deleted Items";
                                }
                                else if (splits == "Journal")
                                {
                                    selectedFolder = "Outbox";
                                }
                                else if (splits == "Outbox")
                                {
                                    selectedFolder = "Sent Items";
                                }
                                else if (splits == "Countdown")
                                {
                                    selectedFolder = "Journal";
                                }
                                else if (splits == "Drafts")
                                {
                                    selectedFolder = "Inbox";
                                }
                                else
                                {
                                    selectedFolder = "Calendar";
                                }
                            }
                            // Only Calendar and Journal get their own container class; Outbox,
                            // Sent Items, Inbox, Deleted Items and any unmapped name all produce
                            // IPF.Note.
                            fInboxFolder = fInboxFolder.AddSubFolder(splits, selectedFolder == "Calendar" ? "IPF.Appointment" : selectedFolder == "Journal" ? "IPF.Journal" : "IPF.Note");
                        }
                    }
                    catch { }
                }
            }


            // The returned path is the root's, not the path of the folder just created.
            return oPST.RootFolder.RetrieveFullPath();
        }

        private string Folderpath(string selectedFolder)
        {
            try
            {
                // The same segment walk as in NewFileCreated, but a missing folder is added
                // without a container class.
                string[] docPath = selectedFolder.Split(Path.DirectorySeparatorChar);
                FolderInfo fInboxFolder = oPST.RootFolder;
                foreach (string splits in docPath)
                {
                    if (oPST != null)
                    {
                        try
                        {
                            IEnumerable<FolderInfo> subFolders = fInboxFolder.EnumerateFolders();
                            bool exists = false;
                            foreach (FolderInfo folderInfo in subFolders)

                            {
                                if (folderInfo.DisplayName == splits)
                                {
                                    exists = true;
                                    fInboxFolder = folderInfo;
                                }
                            }
                            if (!exists)
                            {
                                fInboxFolder = fInboxFolder.AddSubFolder(splits);
                            }
                        }
                        catch { }
                    }
                }
                // The final folder is stored in the shared field that ExportCheckedFoldersToPST
                // adds messages to.
                FolderInfo = fInboxFolder;
            }
            catch { }


            // If the walk throws before the assignment above, this returns the path of the folder
            // left over from the previous call.
            return FolderInfo.RetrieveFullPath();
        }
    }
}
