/*
 * Supplies the Czech-locale country order. The base class puts these five codes first, in this
 * order, and sorts all other countries after them by name.
 */
using System.Collections.Generic;
using Pohoda.Core.Constants;
using Pohoda.Core.EntityService.Localized;
using Pohoda.Core.Util;

namespace Pohoda.Core.EntityService.Localized.Czech
{
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public class CzechCountryService
        : LocalizedCountryServiceBase
    {
        protected override IEnumerable<string> PrioritizedOrderedCountryCodes
        {
            get
            {
                // Yield order sets the rank used in the query: CZ gets 0, SK 1, through AT with 4.
                yield return "CZ";
                yield return "SK";
                yield return "DE";
                yield return "PL";
                yield return "AT";
            }
        }
    }
}
