/*
 * Maps an application environment to its home currency string by testing flag bits. A Czech bit
 * gives Strings.CurrencyKc; otherwise a Slovak bit gives Strings.CurrencyEur; a value with neither
 * throws.
 */
using System;
using Velsara.Common.Resources;
using Velsara.DependencyInjection;
using Strings = Velsara.Common.Resources.Strings;

namespace Velsara.Common.Util
{
    public static class CultureUtil
    {
        public static string GetHomeCurrencyShortCut(StwApplicationEnvironmentEnum environment)
        {
            // Czech is tested first, so a value with both flags gets the Kc string.
            if ((environment & StwApplicationEnvironmentEnum.Czech) != 0)
            {
                return Strings.CurrencyKc;
            }
            if ((environment & StwApplicationEnvironmentEnum.Slovak) != 0)
            {
                return Strings.CurrencyEur;
            }

            throw new Exception($"Cannot map alredor application locale {environment:G} and get home currency shortcut.");
        }
    }
}
