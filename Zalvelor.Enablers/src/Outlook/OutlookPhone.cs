/*
 * Pairs a phone number with its type label, both kept exactly as given.
 */
namespace Zalvelor.Enablers.Outlook
{
    public class OutlookPhone
    {
        public string PhoneType;

        public string Number;

        public OutlookPhone(string phoneType, string number)
        {
            PhoneType = phoneType;
            Number = number;
        }
    }
}
