/*
 * Supplies the set of region codes and tests whether a country code is one of them.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Providers
{
    public interface IRegionsProvider
    {
        HashSet<string> GetAllCodes();

        bool IsRegion(string countryCode);
    }
}
