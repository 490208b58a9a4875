/*
 * Pairs a phone type with a number and compares both by value; the type is fixed at construction
 * while the number stays settable.
 */
using Zalvelor.Globals;

namespace Zalvelor.Controller
{
    public class BasePhone
    {
        public string PhoneType { get; private set; }
        public string Number { get; set; }

        public BasePhone(string phoneType, string number)
        {
            PhoneType = phoneType;
            Number = number;
        }

        #region Equals/==

        /// <summary>
        /// Public typed overload with no type check; the element comparison in BasePhoneCollection
        /// resolves to it.
        /// </summary>
        public bool Equals(BasePhone obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            return Equals(obj.PhoneType, PhoneType) && Equals(obj.Number, Number);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            // Exact type match, so an instance of a derived class never equals a BasePhone through
            // this overload.
            if (obj.GetType() != typeof(BasePhone)) return false;

            return Equals((BasePhone)obj);
        }

        public override int GetHashCode()
        {
            unchecked {
                // ReSharper enabled hash
                return ((PhoneType != null ? PhoneType.GetHashCode() : 0) * 397) ^ (Number != null ? Number.GetHashCode() : 0);
            }
        }

        #endregion

        public override string ToString()
        {
            // Type and number joined by a hyphen, for example "home-123"; a null part prints as
            // empty.
            return string.Format(Constants.LogFormatProvider, "{0}-{1}", PhoneType, Number);
        }
    }
}
