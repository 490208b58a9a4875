/*
 * Configuration element describing one SyncML source template. Its required Name, Url and
 * TargetContactDb attributes are read and written through the base element's indexer, and
 * GetSyncmlSource builds sync settings from them.
 */
#region

using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using Zalvelor.Controller;
using Zalvelor.Globals;

#endregion

namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Template of a SyncML source.
    /// </summary>
    public class Template :ConfigurationElement
    {
		[ConfigurationProperty("Name", IsRequired = true)]
        public string Name
        {
			get { return (string)this["Name"]; }
			set { this["Name"] = value; }
		}

		[ConfigurationProperty("Url", IsRequired = true)]
		public string Url
		{
			get { return (string)this["Url"]; }
			set { this["Url"] = value; }
		}

		[ConfigurationProperty("TargetContactDb", IsRequired = true)]
		public string TargetContactDB
		{
			get { return (string) this["TargetContactDb"]; }
			set { this["TargetContactDb"] = value; }
		}

        public override string ToString()
        {
            return string.Format(Constants.LogFormatProvider, "Name = [{0}], Url = [{1}]", Name, Url);
        }

        /// <summary>
        /// Hashes only Name and Url, matching Equals, which ignores TargetContactDB; a null part
        /// contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name!=null ? Name.GetHashCode() : 0) ^ (Url!=null ? Url.GetHashCode() : 0);
        }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a Template never equals an instance of a
            // derived type.
            if (obj==null || !GetType().Equals(obj.GetType()))
            {
                return false;
            }
            var currentTemplate = (Template)obj;
            return Name == currentTemplate.Name && Url == currentTemplate.Url; 
        }

        public SyncmlSyncSettings GetSyncmlSource(string userName, string password)
        {
            // new Uri throws UriFormatException when Url is not an absolute URI.
            return new SyncmlSyncSettings(userName, password, TargetContactDB, new Uri(Url));
        }
    }
}
