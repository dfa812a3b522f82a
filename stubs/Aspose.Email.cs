// Stand-in for the Aspose.Email library (paid licence, not used here): only the members the program
// calls. A "PST" here is one plain XML file that a person can write by hand:
//   <store name="Sample">
//     <folder name="Inbox" class="IPF.Note">
//       <message class="IPM.Note" subject="Hello" from="ann@example.com" to="bob@example.com"
//                date="2024-03-01T09:30:00">
//         <body>Text of the message</body>
//         <attachment name="plan.pdf" type="application/pdf">BASE64 CONTENT</attachment>
//       </message>
//       <folder name="Sub folder" class="IPF.Note" />
//     </folder>
//   </store>
// Folders nest; a folder's EntryId is its position in the tree, so the same file gives the same ids.
// A store opened writable, or made with Create, is written back to its file when it is disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
            // This stub throws for every stream; Aspose.Email's License applies a valid licence
            // and throws only for one it cannot accept.
            throw new InvalidOperationException("The stand-in mail-store library accepts no licence.");
        }
    }

    public class SaveOptions
    {
        public static readonly SaveOptions DefaultEml = new SaveOptions();
    }
}

namespace Aspose.Email.Mapi
{
    public class MapiAttachment
    {
        public string LongFileName;
        public string MimeTag;
        public byte[] BinaryData;
    }

    public class MapiMessage
    {
        internal readonly XElement Xml;

        internal MapiMessage(XElement xml)
        {
            Xml = new XElement(xml);
        }

        public string MessageClass => (string)Xml.Attribute("class") ?? "IPM.Note";
        public string Subject => (string)Xml.Attribute("subject");
        public string SenderEmailAddress => (string)Xml.Attribute("from") ?? "";
        public string DisplayTo => (string)Xml.Attribute("to") ?? "";
        public DateTime DeliveryTime => (DateTime?)Xml.Attribute("date") ?? DateTime.MinValue;
        public string Body => (string)Xml.Element("body") ?? "";

        public List<MapiAttachment> Attachments => Xml.Elements("attachment").Select(a => new MapiAttachment
        {
            LongFileName = (string)a.Attribute("name"),
            MimeTag = (string)a.Attribute("type") ?? "application/octet-stream",
            BinaryData = Convert.FromBase64String(a.Value.Trim())
        }).ToList();

        /// <summary>
        /// options is ignored here, so every save writes MIME; in Aspose.Email the SaveOptions
        /// passed choose the output format.
        /// </summary>
        public void Save(string path, SaveOptions options)
        {
            MimeMessage mime = new MimeMessage();
            if (SenderEmailAddress != "") mime.From.AddRange(InternetAddressList.Parse(SenderEmailAddress));
            if (DisplayTo != "") mime.To.AddRange(InternetAddressList.Parse(DisplayTo));
            mime.Subject = Subject ?? "";
            mime.Date = DeliveryTime;
            BodyBuilder builder = new BodyBuilder { TextBody = Body };
            foreach (MapiAttachment attachment in Attachments)
                builder.Attachments.Add(attachment.LongFileName, attachment.BinaryData, ContentType.Parse(attachment.MimeTag));
            mime.Body = builder.ToMessageBody();
            mime.WriteTo(path);
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Inbox, Outbox, DeletedItems, Appointments, Tasks, Notes, Journal }

    public class MessageInfo
    {
        internal readonly XElement Xml;
        internal MessageInfo(XElement xml) { Xml = xml; }
    }

    public class MessageInfoCollection : List<MessageInfo>
    {
        internal MessageInfoCollection(IEnumerable<MessageInfo> items) : base(items) { }
    }

    public class FolderInfoCollection : List<FolderInfo>
    {
        internal FolderInfoCollection(IEnumerable<FolderInfo> items) : base(items) { }
    }

    public class FolderInfo
    {
        private readonly XElement xml;
        internal FolderInfo(XElement xml) { this.xml = xml; }

        public string DisplayName => (string)xml.Attribute("name") ?? "";
        public string ContainerClass => (string)xml.Attribute("class") ?? "";
        public int ContentCount => xml.Elements("message").Count();
        public string EntryId => string.Join(".", xml.AncestorsAndSelf().Reverse().Select(e => e.ElementsBeforeSelf("folder").Count()));

        public IEnumerable<FolderInfo> EnumerateFolders() => xml.Elements("folder").Select(e => new FolderInfo(e)).ToList();
        public FolderInfoCollection GetSubFolders() => new FolderInfoCollection(EnumerateFolders());
        public MessageInfoCollection GetContents() => new MessageInfoCollection(xml.Elements("message").Select(e => new MessageInfo(e)));

        public string RetrieveFullPath() => string.Concat(xml.AncestorsAndSelf("folder").Reverse().Select(e => Path.DirectorySeparatorChar + (string)e.Attribute("name")));

        public FolderInfo AddSubFolder(string name) => AddSubFolder(name, "IPF.Note");

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            XElement folder = new XElement("folder", new XAttribute("name", name), new XAttribute("class", containerClass));
            xml.Add(folder);
            return new FolderInfo(folder);
        }

        public void AddMessage(MapiMessage message) => xml.Add(new XElement(message.Xml));
    }

    public class Store
    {
        private readonly XElement xml;
        internal Store(XElement xml) { this.xml = xml; }
        public void ChangeDisplayName(string name) => xml.SetAttributeValue("name", name);
    }

    public class PersonalStorage : IDisposable
    {
        private static readonly Dictionary<StandardIpmFolder, string> Classes = new Dictionary<StandardIpmFolder, string>
        {
            { StandardIpmFolder.Inbox, "IPF.Note" }, { StandardIpmFolder.Outbox, "IPF.Note" }, { StandardIpmFolder.DeletedItems, "IPF.Note" },
            { StandardIpmFolder.Appointments, "IPF.Appointment" }, { StandardIpmFolder.Tasks, "IPF.Task" },
            { StandardIpmFolder.Notes, "IPF.StickyNote" }, { StandardIpmFolder.Journal, "IPF.Journal" }
        };

        private readonly string path;
        private readonly bool writable;
        private readonly XElement xml;

        private PersonalStorage(string path, XElement xml, bool writable)
        {
            if (xml.Name != "store") throw new InvalidDataException(path + " is not a mail store.");
            this.path = path;
            this.xml = xml;
            this.writable = writable;
        }

        public static PersonalStorage FromFile(string path) => FromFile(path, false);

        public static PersonalStorage FromFile(string path, bool writable) => new PersonalStorage(path, XElement.Load(path), writable);

        /// <summary>
        /// version is ignored in this stub, which writes XML; Aspose.Email creates a PST file of
        /// the given format.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            PersonalStorage store = new PersonalStorage(path, new XElement("store"), true);
            store.xml.Save(path);
            return store;
        }

        public Store Store => new Store(xml);
        public FolderInfo RootFolder => new FolderInfo(xml);

        public FolderInfo GetFolderById(string entryId) =>
            xml.Descendants("folder").Select(e => new FolderInfo(e)).First(f => f.EntryId == entryId);

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder type) =>
            RootFolder.EnumerateFolders().FirstOrDefault(f => f.DisplayName == name) ?? RootFolder.AddSubFolder(name, Classes[type]);

        public MapiMessage ExtractMessage(MessageInfo info) => new MapiMessage(info.Xml);

        public void Dispose()
        {
            if (writable) xml.Save(path);
        }
    }
}
