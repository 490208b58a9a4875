/*
 * Contract for changing a VCardContact, in place or by assigning a new one through the ref
 * parameter.
 */
using Zalvelor.SyncmlTransport.VCard;

namespace Zalvelor.Enablers
{
    public interface IVCardConverter
    {
        void Convert(ref VCardContact inputContact);
    }

}
