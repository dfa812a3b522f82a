using System.Reflection;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;

namespace TalveVex
{
    public class Product
    {
        public string pd_title;
        public string pd_sales;
        public string pd_support;
        public string pd_version;
        public string pd_helpurl;
        public string pd_buyurl;
        public string pd_about_url;
        public string pd_support_url;
        public string productCode;
        public string RegLocation;
    }

    public class Lisense
    {
    }

    public class IconListManager
    {
    }

    public static class Utils
    {
        public static string GetProjectVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }

    public class clsFolderList
    {
        public FolderInfo folderInfo;
        public TreeNode TreeNode;
    }

    /// <summary>
    /// One row of the message list. szATTSTAT is "no-attachment" for a message without attachments,
    /// and szTYPE holds the attachments' names and types (null when there are none).
    /// </summary>
    public class ExMailHeaderClass
    {
        public string szFrom;
        public string szSubject;
        public string szDate;
        public string szATTSTAT;
        public string szTYPE;
    }
}
