/*
 * User-level settings stored as XML through XmlSerializer attributes, holding the source
 * connection list plus helpers to look up, name, check and delete connections by name. Name
 * lookups ignore case. ImportPeriod is not serialized directly; XmlDuration carries it as a
 * string, so reading and writing that element goes through TimeSpan parsing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents
{
    [UserSettingsAttribute("SkypeSyncUserSettings.xml"), XmlRoot("UserSettings"), Serializable]
    public class UserSettings : IUserSettings
    {
        /// <summary>
        /// The initializer supplies the value when the element is missing from the file, because
        /// the serializer constructs the object before reading.
        /// </summary>
        [XmlElement("SkypeSyncGroupName")]
        public string SkypeDestinationGroupName = "Zalvelor";

        [XmlElement("AutostartEnabled")]
        public bool AutoStartEnabled;

        [XmlElement("ScheduledImportEnabled")]
        public bool ScheduledImportEnabled;

        [XmlIgnore]
        public TimeSpan ImportPeriod;

        [XmlElement("ClearSkypeGroupBeforeSync")]
        public bool ClearSkypeGroupBeforeSync;

        [XmlElement("ServerConnections")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public List<SourceConnection> SourceConnections = new List<SourceConnection>();

        [XmlElement("DefaultConnectionName")]
        public string DefaultConnectionName;

        [XmlElement("MakeImportOnly")]
        public bool MakeImportOnly;

        /// <summary>
        /// Round-trip example: 90 minutes is written as "01:30:00" and parsed back to the same
        /// TimeSpan. A value TimeSpan.Parse cannot read throws.
        /// </summary>
        [XmlElement("ImportPeriodDuration", DataType = "duration")]
        public string XmlDuration
        {
            get { return ImportPeriod.ToString(); }

            set { ImportPeriod = TimeSpan.Parse(value); }
        }

        public SourceConnection GetConnectionByName(string connectionName)
        {
            // Returns the first connection whose name matches the given one in an ordinal,
            // case-ignoring comparison, or null when none does.
            foreach (var connection in SourceConnections)
            {
                if (string.Compare(connectionName, connection.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return connection;
                }
            }
            return null;
        }

        public SourceConnection DefaultConnection
        {
            get { return GetConnectionByName(DefaultConnectionName); }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public string GetNewConnectionByName(string startWith)
        {
            // Null, empty or whitespace-only input gives an empty string instead of a name.
            if (startWith == null || startWith.Trim().Length == 0)
            {
                return string.Empty;
            }

            if (startWith.Length > 0)
            {
                // Example: "gMAIL" becomes "Gmail"; the rest of the string is lower-cased with the
                // culture from Constants.LogFormatProvider.
                char firstChar = Char.ToUpperInvariant(startWith[0]);
                string restStr = string.Empty;
                if (startWith.Length > 1)
                {
                    restStr = startWith.Substring(1).ToLower(Constants.LogFormatProvider);
                }
                startWith = firstChar + restStr;
            }

            List<string> connectionNames = new List<string>();
            foreach (var connection in SourceConnections)
            {
                connectionNames.Add(connection.Name);
            }

            StringComparer invariantCultureIgnoreCaseComparer = StringComparer.InvariantCultureIgnoreCase;
            // Sorted with the same comparer that BinarySearch uses below, which BinarySearch needs
            // to give correct results.
            connectionNames.Sort(invariantCultureIgnoreCaseComparer);
            const int tryConnectionCountLimit = 100;
            for (int i = 1; i <= tryConnectionCountLimit; i++)
            {
                // Example: with "Gmail 1" and "GMAIL 2" taken, "Gmail 3" is returned. If every
                // name from "Gmail 1" to "Gmail 100" exists, the method gives an empty string.
                string newConnection = startWith + " " + i.ToString(Constants.LogFormatProvider);

                int foundidx = connectionNames.BinarySearch(newConnection, invariantCultureIgnoreCaseComparer);
                if (foundidx < 0)
                {
                    return newConnection;
                }
            }

            return string.Empty;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Each connection is appended on its own line; a null list is simply left out.
            if (SourceConnections != null)
            {
                foreach (var connection in SourceConnections)
                {
                    builder.Append(Environment.NewLine).Append(connection);
                }
            }
            return string.Format(Constants.LogFormatProvider, "UserSettings: DefaultConnectionName = [{0}], "
                                                              + "SkypeDesitinationGroupName = [{1}], ClearSkypeGroupBeforeSync = [{2}], "
                                                              + "SourceConnections = [{3}]",
                                 DefaultConnectionName, SkypeDestinationGroupName, ClearSkypeGroupBeforeSync, builder);
        }

        public bool IsDuplicatedConnectionName(string connectionName)
        {
            foreach (var userSettingsSourceConnection in SourceConnections)
            {
                // Case-insensitive, so "Work" and "WORK" count as duplicates.
                if (string.Compare(userSettingsSourceConnection.Name, connectionName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void DeleteConnectionByName(string connectionName)
        {
            // The default name is cleared first when it names the connection being deleted, so the
            // default no longer points at the removed connection.
            if (string.Compare(DefaultConnectionName, connectionName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                DefaultConnectionName = string.Empty;
            }

            SourceConnection connectionToRemove = GetConnectionByName(connectionName);
            // Only the first case-insensitive match is removed; other entries whose names differ
            // from it only in case stay in the list.
            SourceConnections.Remove(connectionToRemove);
        }
    }
}
