/*
 * Plain contact record whose phone list starts empty rather than null, so entries can be added
 * directly.
 */
using System.Collections.Generic;

namespace Zalvelor.Enablers.Outlook
{
    public class OutlookContact
    {
        public string FullName;
        public string Organisation;
        public string FileAs;
        public List<OutlookPhone> Phones = new List<OutlookPhone>();
    }
}
