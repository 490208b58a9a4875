/*
 * Adjusts a vCard in place before mapping. When a contact has an organization but no first name, a
 * last name equal to "Unknown" in any letter case is cleared to null. Example: Organization
 * "Acme", empty FirstName and LastName "UNKNOWN" give LastName null; with FirstName "Ann" the last
 * name stays.
 */
using System;
using Zalvelor.SyncmlTransport.VCard;
using log4net;

namespace Zalvelor.Enablers
{
    public class VCardConverterVodafone360Specific : IVCardConverter
    {
        private const string UnknownFeature = "Unknown";
        public void Convert(ref VCardContact inputContact)
        {
            //http://www.vodafone360.de/downloads/vcard_implementation.pdf
            if (!String.IsNullOrEmpty(inputContact.Organization))
            {
                if (String.IsNullOrEmpty(inputContact.FirstName))
                {
                    if (String.Compare(UnknownFeature, inputContact.LastName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        //Erase LastName
                        inputContact.LastName = null;
                    }

                }
            }
        }
    }
}
