/*
 * Carries one contact to import: a Skype user name, a description that SkypeManager uses as the
 * display name, and a flag. It has value equality over all three and serializes to XML under the
 * listed element names.
 */
using System;
using Zalvelor.Globals;
using System.Xml.Serialization;

namespace Zalvelor.Skype
{
	[Serializable]
	[XmlRoot(Namespace = "", IsNullable = false, ElementName="SkypeContact")]
	public class SkypeContact
	{
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create instances while
		/// reading.
		/// </summary>
		public SkypeContact()
		{
		}

		/// <summary>
		/// Contacts built this way get IsSkypeNative false.
		/// </summary>
		public SkypeContact(string userName, string userDescription)
			: this(userName, userDescription, false)
		{	
		}

		public SkypeContact(string userName, string userDescription, bool isSkypeNative)
		{
			UserName = userName;
			UserDescription = userDescription;
			IsSkypeNative = isSkypeNative;
		}
		
		[XmlElement(ElementName="UserDescription")]
		public string UserDescription { get; set; }

		[XmlElement(ElementName="UserName")]
		public string UserName { get; set; }

		[XmlElement(ElementName="IsSkypeNative")]
		public bool IsSkypeNative { get; set; }

		public override string ToString()
		{
			return string.Format(Constants.LogFormatProvider, "UserName: [{0}], UserDescription: [{1}] , IsSkypeNative: [{2}]", UserName, UserDescription, IsSkypeNative);
		}

		public bool Equals(SkypeContact obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Strings compare with ordinal, case-sensitive equality, and two null fields count as
			// equal.
			return Equals(obj.UserDescription, UserDescription) && Equals(obj.UserName, UserName) && obj.IsSkypeNative.Equals(IsSkypeNative);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type check makes an instance of any derived type unequal to a
			// SkypeContact.
			if (obj.GetType() != typeof(SkypeContact)) return false;
			return Equals((SkypeContact)obj);
		}

		public override int GetHashCode()
		{
			// Unchecked lets the multiply by 397 wrap on overflow instead of throwing, and null
			// strings contribute 0. All three properties are settable, so changing one changes the
			// hash; a contact should not be altered while it is a key in a hash-based collection.
			unchecked
			{
				var result = (UserDescription != null ? UserDescription.GetHashCode() : 0);
				result = (result * 397) ^ (UserName != null ? UserName.GetHashCode() : 0);
				result = (result * 397) ^ IsSkypeNative.GetHashCode();
				return result;
			}
		}
	}
}
