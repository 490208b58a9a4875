/*
 * Phone kinds as bit flags that combine with OR. Work with Fax gives 40, which prints as Work,
 * Fax.
 */
using System;

namespace Zalvelor.SyncmlTransport.VCard
{
    [Flags]
    public enum PhoneTypes : int
    {
        None = 0,
        Preferred = 1,
        Home = 2,
        Msg = 4,
        Work = 8,
        Voice = 16,
        Fax = 32,
        Mobile = 64,
        Video = 128,
        Bbs = 512,
        Modem = 1024,
        Car = 2048,
        Isdn = 4096,
        Pcs = 8192,
        Pager = 16384     
    }
}
