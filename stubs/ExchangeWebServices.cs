// Stand-in for the Exchange Web Services managed API and the Microsoft 365 server, which can't be
// had here: only the members the program calls. The mailbox lives on this machine in the folder
// that ExchangeService.Url names (a file: URL). A mail folder is a directory that keeps its folder
// class in the file ".folderclass"; an e-mail is an .eml file of its MIME content, any other item a
// small text file of its fields. Sign-in is a plain stand-in: the credentials are kept, not checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum WellKnownFolderName { MsgFolderRoot, Inbox }

    public enum MapiPropertyType { Integer }

    public class WebCredentials
    {
        public readonly string User;
        public readonly string Password;

        public WebCredentials(string user, string password)
        {
            User = user;
            Password = password;
        }
    }

    public class ExchangeService
    {
        public Uri Url;
        public WebCredentials Credentials;

        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view)
        {
            FindFoldersResults results = new FindFoldersResults();
            foreach (string directory in Directory.GetDirectories(parentFolderId.Path).OrderBy(d => d).Take(view.PageSize))
                results.Add(Folder.Load(this, directory));
            return results;
        }
    }

    public class FolderId
    {
        internal readonly string Path;
        internal FolderId(string path) { Path = path; }
    }

    public class FolderView
    {
        public readonly int PageSize;
        public FolderView(int pageSize) { PageSize = pageSize; }
    }

    public class FindFoldersResults : List<Folder> { }

    public class Folder
    {
        private readonly ExchangeService service;

        public Folder(ExchangeService service) { this.service = service; }

        public FolderId Id { get; private set; }
        public string DisplayName { get; set; }
        public string FolderClass { get; set; }

        internal static Folder Load(ExchangeService service, string path)
        {
            string classFile = Path.Combine(path, ".folderclass");
            return new Folder(service)
            {
                Id = new FolderId(path),
                DisplayName = Path.GetFileName(path),
                FolderClass = File.Exists(classFile) ? File.ReadAllText(classFile) : ""
            };
        }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            string path = service.Url.LocalPath;
            if (name == WellKnownFolderName.Inbox) path = Path.Combine(path, "Inbox");
            Directory.CreateDirectory(path);
            return Load(service, path);
        }

        public void Save(FolderId parentFolderId)
        {
            string path = Path.Combine(parentFolderId.Path, DisplayName);
            if (Directory.Exists(path)) throw new InvalidOperationException("A folder named " + DisplayName + " already exists.");
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, ".folderclass"), FolderClass ?? "");
            Id = new FolderId(path);
        }
    }

    public class MimeContent
    {
        public readonly string CharacterSet;
        public readonly byte[] Content;

        public MimeContent(string characterSet, byte[] content)
        {
            CharacterSet = characterSet;
            Content = content;
        }
    }

    public class ExtendedPropertyDefinition
    {
        public readonly int Tag;
        public readonly MapiPropertyType Type;

        public ExtendedPropertyDefinition(int tag, MapiPropertyType type)
        {
            Tag = tag;
            Type = type;
        }
    }

    /// <summary>
    /// An item is saved as one file in its folder: the extended properties as header lines, then
    /// the content, which is the item's own fields as "Name: value" lines unless a kind overrides it.
    /// </summary>
    public abstract class Item
    {
        private readonly Dictionary<int, object> extendedProperties = new Dictionary<int, object>();

        protected Item(ExchangeService service) { }

        public string Subject { get; set; }
        public string Body { get; set; }

        public void SetExtendedProperty(ExtendedPropertyDefinition definition, object value) => extendedProperties[definition.Tag] = value;

        protected virtual string Extension => "." + GetType().Name.ToLowerInvariant();

        protected virtual byte[] Content() =>
            Encoding.UTF8.GetBytes(string.Concat(GetType().GetProperties().Select(p => p.Name + ": " + p.GetValue(this) + "\r\n")));

        public void Save(FolderId parentFolderId)
        {
            byte[] header = Encoding.UTF8.GetBytes(string.Concat(extendedProperties.Select(p => "X-Property-0x" + p.Key.ToString("X4") + ": " + p.Value + "\r\n")));
            File.WriteAllBytes(Path.Combine(parentFolderId.Path, Guid.NewGuid().ToString("N") + Extension), header.Concat(Content()).ToArray());
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service) { }

        public MimeContent MimeContent { get; set; }

        protected override string Extension => ".eml";
        protected override byte[] Content() => MimeContent.Content;
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service) { }

        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service) { }

        public DateTime Start { get; set; }
    }

    public class Task : Item
    {
        public Task(ExchangeService service) : base(service) { }

        public DateTime DueDate { get; set; }
    }

    public class PostItem : Item
    {
        public PostItem(ExchangeService service) : base(service) { }
    }
}
