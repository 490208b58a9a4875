/*
 * Changes the given contacts in place; nothing is returned.
 */
using System.Collections.Generic;

namespace Zalvelor.Controller
{
    public interface IContactMapper
    {
        void DoMapping(IList<BaseContact> sourceContacts, IEnumerable<INumberConverter> converters);
    }
}
