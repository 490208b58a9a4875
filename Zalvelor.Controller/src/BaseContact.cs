/*
 * Holds one contact's name parts, organization, SkypeId and its own list of phones, and compares
 * contacts by value. Equality checks every string field and the phone list element by element, and
 * the hash mixes the same fields. Ordering compares the ToString text, ignoring case. Callers
 * build a contact through the constructors and setters and add phones through SafeAdd, which can
 * be chained.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zalvelor.Globals;

namespace Zalvelor.Controller
{
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
    public sealed class BaseContact : IComparable
    {
        public string FullName { get; set; }
        public string Organization { get; set; }
        public string AdditionalNames { get; set; }
        public string FirstName { get; set; }
        public string HonorificPrefixes { get; set; }
        public string HonorificSuffixes { get; set; }
        public string LastName { get; set; }
        public string SkypeId { get; set; }

        /// <summary>
        /// Created with the contact and exposed only through a getter, so callers can change phones
        /// in place but can never replace or null the list. IsEmpty and Equals rely on it being
        /// non-null.
        /// </summary>
        private readonly BasePhoneCollection phoneCollection = new BasePhoneCollection();

        public BaseContact()
        {
        }

        public BaseContact(string fullName)
        {
            FullName = fullName;
        }

        #region Equals/==

        public BasePhoneCollection PhoneCollection { get { return phoneCollection; } }

        /// <summary>
        /// True only when all eight strings are null or empty and there are no phones; a single
        /// space in any field makes the contact non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (!string.IsNullOrEmpty(FullName)) return false;
            if (!string.IsNullOrEmpty(Organization)) return false;
            if (!string.IsNullOrEmpty(AdditionalNames)) return false;
            if (!string.IsNullOrEmpty(FirstName)) return false;
            if (!string.IsNullOrEmpty(HonorificPrefixes)) return false;
            if (!string.IsNullOrEmpty(HonorificSuffixes)) return false;
            if (!string.IsNullOrEmpty(LastName)) return false;
            if (!string.IsNullOrEmpty(SkypeId)) return false;
            if (phoneCollection.Count != 0) return false;

            return true;
        }
        /// <summary>
        /// Each pair goes through the static object.Equals, so two nulls match. The phone lists
        /// match only with equal phones in the same order.
        /// </summary>
        private bool Equals(BaseContact obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            return Equals(obj.FullName, FullName) && Equals(obj.Organization, Organization) &&
                Equals(obj.AdditionalNames, AdditionalNames) && Equals(obj.FirstName, FirstName) &&
                        Equals(obj.HonorificPrefixes, HonorificPrefixes) &&
                            Equals(obj.HonorificSuffixes, HonorificSuffixes) &&
                                Equals(obj.LastName, LastName) &&
                                    Equals(obj.phoneCollection, phoneCollection) &&
                                        Equals(obj.SkypeId, SkypeId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            if (obj.GetType() != typeof(BaseContact)) return false;

            return Equals((BaseContact)obj);
        }

        /// <summary>
        /// Each step multiplies by 397 and XORs in the next field's hash, with null counting as 0,
        /// so with every field null the result is 0. The phone collection's hash is always 0, so
        /// phones never change the value, while setting any string can.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked {
                // ReSharper enabled hash
                var hashCode = FullName != null ? FullName.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Organization != null ? Organization.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AdditionalNames != null ? AdditionalNames.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FirstName != null ? FirstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (HonorificPrefixes != null ? HonorificPrefixes.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (HonorificSuffixes != null ? HonorificSuffixes.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LastName != null ? LastName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SkypeId != null ? SkypeId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (phoneCollection != null ? phoneCollection.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(BaseContact baseContact1, BaseContact baseContact2)
        {
            // Two null operands are equal, and a null left with a non-null right is not; otherwise
            // Equals(object) decides.
            if (ReferenceEquals(baseContact1, null)) return ReferenceEquals(baseContact2, null);

            return baseContact1.Equals(baseContact2);
        }

        public static bool operator !=(BaseContact baseContact1, BaseContact baseContact2)
        {
            return !(baseContact1 == baseContact2);
        }

        #endregion

        /// <summary>
        /// Orders by the whole ToString text, ignoring case, so FullName dominates. SkypeId is not
        /// in that text, so it never affects the order. Anything that is not a BaseContact,
        /// including null, throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as BaseContact;
            if (other != null)
            {
                return string.Compare(ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase);
            }

            throw new ZalvelorApplicationException("CompareTo failure: object is not a SkypeContact");
        }

        public override string ToString()
        {
            const string logFormat = "FullName: {0}, Organisation: {1}, AdditionalNames: {2}, "
                    + "FirstName: {3}, HonorificPrefixes: {4}, HonorificSuffixes: {5}, LastName: {6}, Phones:[{7}]";

            return string.Format(Constants.LogFormatProvider, logFormat,
                FullName, Organization, AdditionalNames, FirstName,
                HonorificPrefixes, HonorificSuffixes, LastName, phoneCollection);
        }

        /// <summary>
        /// Skips a null or empty number but accepts any type and duplicates, and returns this so
        /// calls can be chained. For example, new BaseContact("Ann").SafeAdd("home",
        /// "1").SafeAdd("work", null) ends with one phone.
        /// </summary>
        public BaseContact SafeAdd(string phoneType, string phoneNumber)
        {
            if (!string.IsNullOrEmpty(phoneNumber))
            {
                phoneCollection.Add(new BasePhone(phoneType, phoneNumber));
            }
            return this;
        }
    }
}
