// Stand-in of the Skype client's COM library: keeps the signed-in user's groups and contacts in <ApplicationData>/SKYPE4COMLib/Skype.xml.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SKYPE4COMLib
{
    public enum TAttachmentStatus
    {
        apiAttachUnknown = -1,
        apiAttachSuccess = 0,
        apiAttachPendingAuthorization = 1,
        apiAttachRefused = 2,
        apiAttachNotAvailable = 3,
        apiAttachAvailable = 0x8001
    }

    public enum TBuddyStatus
    {
        budUnknown = -1,
        budNeverBeenFriend = 0,
        budDeletedFriend = 1,
        budPendingAuthorization = 2,
        budFriend = 3
    }

    public delegate void _ISkypeEvents_AttachmentStatusEventHandler(TAttachmentStatus Status);

    public interface _ISkypeEvents_Event
    {
        event _ISkypeEvents_AttachmentStatusEventHandler AttachmentStatus;
    }

    [ComImport, Guid("1642e7db-5844-427f-9f9e-42c21cafd067"), CoClass(typeof(SkypeClass))]
    public interface Skype : _ISkypeEvents_Event
    {
        Client Client { get; }
        IEnumerable CustomGroups { get; }
        void Attach(int Protocol, bool Wait);
        User get_User(string Username);
        void SendCommand(Command pCommand);
    }

    public interface ICommand
    {
        string Command { get; set; }
        bool Blocking { get; set; }
        int Id { get; set; }
        string Reply { get; set; }
    }

    [ComImport, Guid("fe939f6a-f6a6-4def-ba9f-d93b29047b10"), CoClass(typeof(CommandClass))]
    public interface Command : ICommand
    {
    }

    public interface Client
    {
        bool IsRunning { get; }
        void Start(bool Minimized, bool Nosplash);
    }

    public interface Group
    {
        string DisplayName { get; }
        int Id { get; }
    }

    public interface User
    {
        TBuddyStatus BuddyStatus { get; }
        string DisplayName { get; }
    }

    public class CommandClass : Command
    {
        public string Command { get; set; }
        public bool Blocking { get; set; }
        public int Id { get; set; }
        public string Reply { get; set; }
    }

    public class SkypeClass : Skype, Client
    {
        private const int DispatchException = unchecked((int)0x80020009);
        private static readonly Regex handle = new Regex(@"^(\+\d+|[a-z][a-z0-9.,_-]{5,31})$", RegexOptions.IgnoreCase);
        private static bool isRunning;
        private readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SKYPE4COMLib", "Skype.xml");
        private readonly XElement contactList;

        public SkypeClass()
        {
            contactList = File.Exists(path) ? XElement.Load(path) : new XElement("skype");
        }

        public event _ISkypeEvents_AttachmentStatusEventHandler AttachmentStatus;

        public Client Client
        {
            get { return this; }
        }

        public bool IsRunning
        {
            get { return isRunning; }
        }

        /// <summary>
        /// Only sets a flag that every instance shares, ignores both arguments and launches
        /// nothing, unlike Skype4COM, which starts the Skype program.
        /// </summary>
        public void Start(bool Minimized, bool Nosplash)
        {
            isRunning = true;
        }

        /// <summary>
        /// Raises AttachmentStatus at once: success if Start was called, otherwise not available.
        /// Protocol and Wait are ignored, whereas Skype4COM attaches to the running client with the
        /// given protocol.
        /// </summary>
        public void Attach(int Protocol, bool Wait)
        {
            var status = isRunning ? TAttachmentStatus.apiAttachSuccess : TAttachmentStatus.apiAttachNotAvailable;
            if (AttachmentStatus != null)
            {
                AttachmentStatus(status);
            }
        }

        public IEnumerable CustomGroups
        {
            get { return contactList.Elements("group").Select(g => new Entry((string)g.Attribute("displayName"), (int)g.Attribute("id"), 0)).ToList(); }
        }

        public User get_User(string Username)
        {
            if (!handle.IsMatch(Username))
            {
                throw new COMException("Invalid user handle: " + Username, DispatchException);
            }

            var user = FindUser(Username);
            return user == null ? new Entry(string.Empty, 0, TBuddyStatus.budNeverBeenFriend)
                : new Entry((string)user.Attribute("displayName"), 0, (TBuddyStatus)(int)user.Attribute("buddyStatus"));
        }

        /// <summary>
        /// Answers at once from the XML file, whatever Blocking says, and saves the file after each
        /// accepted command. Only CREATE GROUP, SET USER with BUDDYSTATUS 2 or DISPLAYNAME, and
        /// ALTER GROUP with ADDUSER are understood. The Skype client, by contrast, takes its whole
        /// API.
        /// </summary>
        public void SendCommand(Command pCommand)
        {
            pCommand.Reply = "#" + pCommand.Id + " " + Execute(pCommand.Command);
        }

        private string Execute(string command)
        {
            var match = Regex.Match(command, @"^(CREATE GROUP (?<name>.+)|SET USER (?<user>\S+) (BUDDYSTATUS (?<status>2)|DISPLAYNAME (?<name>.*))|ALTER GROUP (?<group>\d+) ADDUSER (?<user>\S+))$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return "ERROR 2 Unknown command";
            }

            var userName = match.Groups["user"].Value;
            if (match.Groups["user"].Success && !handle.IsMatch(userName))
            {
                return "ERROR 31 Unknown message id";
            }

            var name = match.Groups["name"].Value;
            if (match.Groups["group"].Success)
            {
                var group = contactList.Elements("group").FirstOrDefault(g => (string)g.Attribute("id") == match.Groups["group"].Value);
                if (group == null)
                {
                    return "ERROR 1 Invalid group id";
                }

                if (!group.Elements("user").Any(u => u.Value == userName))
                {
                    group.Add(new XElement("user", userName));
                }
            }
            else if (!match.Groups["user"].Success)
            {
                var id = contactList.Elements("group").Select(g => (int)g.Attribute("id")).DefaultIfEmpty().Max() + 1;
                contactList.Add(new XElement("group", new XAttribute("id", id), new XAttribute("displayName", name)));
            }
            else
            {
                var user = FindUser(userName);
                if (user == null)
                {
                    user = new XElement("user", new XAttribute("handle", userName), new XAttribute("displayName", string.Empty),
                        new XAttribute("buddyStatus", (int)TBuddyStatus.budNeverBeenFriend));
                    contactList.Add(user);
                }

                user.SetAttributeValue(match.Groups["status"].Success ? "buddyStatus" : "displayName", match.Groups["status"].Success ? match.Groups["status"].Value : name);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            contactList.Save(path);
            return command.StartsWith("SET ", StringComparison.OrdinalIgnoreCase) ? command.Substring(4) : command;
        }

        private XElement FindUser(string userName)
        {
            return contactList.Elements("user").FirstOrDefault(u => string.Equals((string)u.Attribute("handle"), userName, StringComparison.OrdinalIgnoreCase));
        }

        private sealed class Entry : Group, User
        {
            private readonly string displayName;
            private readonly int id;
            private readonly TBuddyStatus buddyStatus;

            public Entry(string displayName, int id, TBuddyStatus buddyStatus)
            {
                this.displayName = displayName;
                this.id = id;
                this.buddyStatus = buddyStatus;
            }

            public string DisplayName { get { return displayName; } }
            public int Id { get { return id; } }
            public TBuddyStatus BuddyStatus { get { return buddyStatus; } }
        }
    }
}
