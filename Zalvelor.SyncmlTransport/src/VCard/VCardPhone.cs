using System;

namespace Zalvelor.SyncmlTransport.VCard
{
    /// <summary>
    /// Gets and sets VCard phone properties - number and type
    /// </summary>
    public class VCardPhone
    {
        #region Fields

        private PhoneTypes phoneTypes;
        private string number;

        #endregion

        /// <summary>
        /// Initializes new instance of VCardPhone class.
        /// </summary>
        /// <param name="phoneTypes">Phone type.</param>
        /// <param name="number">Phone number.</param>
        public VCardPhone(PhoneTypes phoneTypes, string number)
        {
            this.phoneTypes = phoneTypes;
            this.number = number;
        }

        /// <summary>
        /// Initializes new instance of VCardPhone class using a VCardProperty.
        /// </summary>
        /// <param name="property">The property is parsed to phone number and types.</param>
        public VCardPhone(VCardProperty property)
        {
            number = property.Value;
            if (property.Parameters != null)
                foreach (VCardPropertyParameter item in property.Parameters)
                {
                    // A parameter with no name is a bare type such as "CELL"; both it and TYPE=...
                    // contribute to the phone's type flags.
                    if (string.IsNullOrEmpty(item.Name) || ("TYPE" == item.Name))
                    {
                        PhoneTypes phoneType = GetPhoneType(item.ParameterValue);
                        // Flags accumulate, so "HOME" plus "VOICE" yields both bits; an unknown
                        // value adds None and leaves the flags unchanged.
                        phoneTypes |= phoneType;
                    }
                }
        }

        /// <summary>
        /// Return the corresponding type for enumeration
        /// </summary>
        /// <param name="parameter">String value of phone type from vCard.</param>
        /// <returns>Corresponding number of the parameter in PhoneTypes enumeration.</returns>
        private static PhoneTypes GetPhoneType(string parameter)
        {
            // Matching ignores case and surrounding spaces, so " cell" and "CELL" both map to
            // Mobile.
            switch (parameter.Trim().ToUpperInvariant())
            {
                case "BBS" :
                    return PhoneTypes.Bbs;
                case "CAR" :
                    return PhoneTypes.Car;
                case "CELL" :
                    return PhoneTypes.Mobile;
                case "FAX" :
                    return PhoneTypes.Fax;
                case "HOME" :
                    return PhoneTypes.Home;
                case "ISDN" :
                    return PhoneTypes.Isdn;
                case "MODEM" :
                    return PhoneTypes.Modem;
                case "MSG" :
                    return PhoneTypes.Msg;
                case "PAGER" :
                    return PhoneTypes.Pager;
                case "PREF" :
                    return PhoneTypes.Preferred;
                case "VIDEO" :
                    return PhoneTypes.Video;
                case "VOICE" :
                    return PhoneTypes.Voice;
                case "WORK" :
                    return PhoneTypes.Work;
                case "PCS" :
                    return PhoneTypes.Pcs;
            }
            // Unrecognised type names give None, which ORs in nothing.
            return PhoneTypes.None;
        }

        /// <summary>
        /// Gets a value indicating whether the phone number is mobile
        /// </summary>
        public bool IsCell
        {
            // These checks test single bits, so a number typed both CELL and WORK reports true for
            // both IsCell and IsWork.
            get { return (phoneTypes & PhoneTypes.Mobile) == PhoneTypes.Mobile; }
        }

        /// <summary>
        /// Gets a value indicating whether the phone number is used for voice
        /// </summary>
        public bool IsVoice
        {
            get { return (phoneTypes & PhoneTypes.Voice) == PhoneTypes.Voice; }
        }

        /// <summary>
        /// Gets a value indicating whether the phone number is work phone
        /// </summary>
        public bool IsWork
        {
            get { return (phoneTypes & PhoneTypes.Work) == PhoneTypes.Work; }
        }

        /// <summary>
        /// Gets the types of the phone number
        /// </summary>
        public PhoneTypes PhoneTypes
        {
            get { return phoneTypes; }
            set { phoneTypes = value; }
        }

        /// <summary>
        /// The phone number.
        /// </summary>
        public string Number
        {
            get { return number; }
            set { number = value; }
        }
    }
}
