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
            // HasFlag with a combined mask is true only when every one of the three flags is set
            // in environment.
            if (environment.HasFlag(StwApplicationEnvironmentEnum.AlredorCzTest | StwApplicationEnvironmentEnum.AlredorCzBeta | StwApplicationEnvironmentEnum.AlredorCzDemo))
            {
                return Strings.CurrencyKc;
            }
            if (environment.HasFlag(StwApplicationEnvironmentEnum.AlredorSkTest | StwApplicationEnvironmentEnum.AlredorSkBeta | StwApplicationEnvironmentEnum.AlredorSkDemo))
            {
                return Strings.CurrencyEur;
            }

            // Any value that is not matched by either mask ends here instead of returning a
            // default currency.
            throw new Exception($"Cannot map alredor application locale {environment:G} and get home currency shortcut.");
        }
    }
}
