// Stand-in for Outlook's NameSpace: the top folders, and a folder picker that takes the data file's choice.
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class NameSpace
    {
        public NameSpace(XElement root)
        {
            Folders = new Folders(root, string.Empty);
        }

        public Folders Folders { get; private set; }

        /// <summary>
        /// Gives the folder marked picked="true", else the first contacts folder, as a user would pick it.
        /// </summary>
        public MAPIFolder PickFolder()
        {
            var all = Folders.SelectMany(f => f.AllFolders()).ToList();
            return all.FirstOrDefault(f => f.IsPicked) ?? all.FirstOrDefault(f => f.DefaultItemType == OlItemType.olContactItem);
        }
    }
}
