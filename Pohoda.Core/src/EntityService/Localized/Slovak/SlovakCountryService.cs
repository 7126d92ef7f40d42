/*
 * Supplies the Slovak-locale country order. The base class lists these six codes first, in this
 * order, and then all remaining countries by name.
 */
using System.Collections.Generic;
using Pohoda.Core.Constants;
using Pohoda.Core.EntityService.Localized;
using Pohoda.Core.Util;

namespace Pohoda.Core.EntityService.Localized.Slovak
{
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public class SlovakCountryService
        : LocalizedCountryServiceBase
    {
        protected override IEnumerable<string> PrioritizedOrderedCountryCodes
        {
            get
            {
                // Position sets the rank: SK gets 0, CZ 1, down to UA with 5.
                yield return "SK";
                yield return "CZ";
                yield return "HU";
                yield return "PL";
                yield return "AT";
                yield return "UA";
            }
        }
    }
}
