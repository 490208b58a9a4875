// Stand-in for Outlook's MAPIFolder, Folders and Items, read from <folder> elements of the data file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class MAPIFolder
    {
        private readonly XElement element;

        public MAPIFolder(XElement element, string parentPath)
        {
            this.element = element;
            Name = (string)element.Attribute("name");
            FolderPath = (parentPath.Length == 0 ? @"\\" : parentPath + @"\") + Name;
            Folders = new Folders(element, FolderPath);
            Items = new Items(element.Elements("contact").Select(e => new ContactItem(e)));
        }

        public string Name { get; private set; }

        public string FolderPath { get; private set; }

        public OlItemType DefaultItemType
        {
            get { return (OlItemType)Enum.Parse(typeof(OlItemType), (string)element.Attribute("type") ?? "olMailItem"); }
        }

        public Folders Folders { get; private set; }

        public Items Items { get; private set; }

        internal bool IsPicked
        {
            get { return (bool?)element.Attribute("picked") ?? false; }
        }

        internal IEnumerable<MAPIFolder> AllFolders()
        {
            return new[] { this }.Concat(Folders.SelectMany(f => f.AllFolders()));
        }
    }

    public class Folders : List<MAPIFolder>
    {
        public Folders(XElement parent, string parentPath)
            : base(parent.Elements("folder").Select(e => new MAPIFolder(e, parentPath)))
        {
        }
    }

    /// <summary>
    /// Indexing here starts at 0, unlike Outlook's Items collection, whose index starts at 1.
    /// </summary>
    public class Items : List<object>
    {
        public Items(IEnumerable<object> items)
            : base(items)
        {
        }
    }
}
