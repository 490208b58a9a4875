/*
 * Rewrites each phone number of each contact in place into a digits-only form, keeping a leading
 * plus. Converters run in two passes. Those flagged to run before normalization see the raw
 * number, and the rest see the normalized result. DoMapping walks the contact list,
 * ConvertConstact walks one contact's phones, and ConvertToInternationalFormatAndApplyConverters
 * does the per-number work through RunConverters.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Zalvelor.Controller;

namespace Zalvelor.Enablers
{
    public class InternationalContactMapper : IContactMapper
    {
        public void DoMapping(IList<BaseContact> sourceContacts, IEnumerable<INumberConverter> converters)
        {
            foreach (var baseContact in sourceContacts)
            {
                ConvertConstact(baseContact, converters);
            }
        }

        public static void ConvertConstact(BaseContact baseContact, IEnumerable<INumberConverter> converters)
        {

            foreach (BasePhone basePhone in baseContact.PhoneCollection)
            {
                basePhone.Number = ConvertToInternationalFormatAndApplyConverters(basePhone.Number, converters);
            }
        }

        public static String ConvertToInternationalFormatAndApplyConverters(string phoneNumber, IEnumerable<INumberConverter> converters)
        {
           
            string newPhoneNumber = RunConverters(phoneNumber, converters, true);
            
            // Removes every character that is not a digit, so "+49 (30) 123-4" becomes "49301234".
            newPhoneNumber = Regex.Replace(newPhoneNumber, @"\D", string.Empty, RegexOptions.CultureInvariant | RegexOptions.Compiled);
            if (string.Empty == newPhoneNumber)
            {
                // A number with no digits comes back empty, and the after-normalization converters
                // never see it.
                return string.Empty;
            }

            // The plus is checked on the caller's original input, not on the first-pass output. So
            // " +49 30" becomes "+4930", while a plus that only a converter added is lost.
            if (phoneNumber.Trim().StartsWith("+"))
            {
                newPhoneNumber = "+" + newPhoneNumber;
            }

            return RunConverters(newPhoneNumber, converters, false);
        }

        private static string RunConverters(string newPhoneNumber, IEnumerable<INumberConverter> converters, bool beforeNormalization)
        {
            if(converters != null)
            {
                foreach (var converter in converters)
                {
                    // Each converter runs in exactly one of the two passes, chosen by its flag, in
                    // enumeration order. A null converter list returns the number unchanged.
                    if(beforeNormalization == converter.RunBeforeNormalization)
                    {
                        newPhoneNumber = converter.Convert(newPhoneNumber);
                    }
                }
            }
            return newPhoneNumber;
        }
    }
}
