/*
 * Holds a settable two-level dictionary of decimal quantities keyed by Guid at both levels; it
 * stays null until a caller assigns it.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Util;

namespace Pohoda.Core.Caches
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class RegistrationNumberTransferredItemQuantityCache
    {
        public Dictionary<Guid, Dictionary<Guid, decimal>> Cache { get; set; }
    }
}
