/*
 * A list of phones that compares by contents: two collections are equal when they hold equal
 * phones in the same order. The hash is a constant and the text form joins each phone's text.
 * Lookups by type or by number return the first match, or null when nothing matches.
 */
using System.Collections.Generic;
using System.Text;

namespace Zalvelor.Controller
{
    public class BasePhoneCollection : List<BasePhone>
    {
        #region Equals/== etc

        private bool Equals(IList<BasePhone> obj)
        {
            // The override below has already ruled out null, so obj.Count is read directly.
            if (Count != obj.Count) return false;

            for (var i = 0; i < Count; i++)
            {
                if (!this[i].Equals(obj[i])) return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            if (obj.GetType() != typeof(BasePhoneCollection)) return false;

            return Equals((BasePhoneCollection)obj);
        }

        /// <summary>
        /// A constant 0 keeps equal collections at equal hashes, but every collection lands in the
        /// same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            // Not strict fair implementation, but in most cases will works fine
            // (and avoid ReSharper's warnings about it)
            return 0;
        }

        public static bool operator ==(BasePhoneCollection left, BasePhoneCollection right)
        {
            // The static object.Equals treats two nulls as equal and otherwise calls the Equals
            // override.
            return Equals(left, right);
        }

        public static bool operator !=(BasePhoneCollection left, BasePhoneCollection right)
        {
            return !Equals(left, right);
        }

        #endregion

        public override string ToString()
        {
            var sb = new StringBuilder();

            var first = true;
            foreach (var phone in this)
            {
                // The separator goes only before the second and later phones, giving for example
                // "home-1, work-2".
                if (!first) sb.Append(", ");
                first = false;

                sb.Append(phone);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses ordinal == so case matters, and a null argument finds a phone whose type is null.
        /// </summary>
        public BasePhone FindByType(string phoneType)
        {
            foreach (var phone in this)
            {
                if (phone.PhoneType == phoneType) return phone;
            }

            return null;
        }

        public BasePhone FindByNumber(string phoneNumber)
        {
            foreach (var phone in this)
            {
                if (phone.Number == phoneNumber) return phone;
            }

            return null;
        }
    }
}
