/*
 * Chooses the mipmap icon for the app's edition from the application locale and the global AppInfo
 * edition type, ignoring the bound string. Czech and Slovak each map the known editions to their
 * own icons. An unknown edition is logged and falls back to that locale's basic icon. Any other
 * locale is logged and then throws, so a binding that uses this converter fails outside those two
 * locales.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class ApplicationVersionIconValueConverter : MvxValueConverter<string, int>
    {
        protected override int Convert(string ignored, Type targetType, object parameter, CultureInfo culture)
        {
            // Czech is tested first, so if both locale flags were true the Czech icons would be
            // used.
            if (ApplicationLocale.IsCzech)
            {
                switch (AppInfo.Instance.ApplicationVersionType)
                {
                    case ApplicationVersionTypeEnum.Basic: return Resource.Mipmap.ic_cz_basic_64;
                    case ApplicationVersionTypeEnum.Pro: return Resource.Mipmap.ic_cz_pro_64;
                    case ApplicationVersionTypeEnum.Premium: return Resource.Mipmap.ic_cz_premium_64;
                    default:
                        LogProvider.ErrorLog.LogError(LoggedError.Create("Unknown type of CZ application version.", "Pohoda.Droid.Converters.ApplicationVersionIconValueConverter.Convert()"));
                        return Resource.Mipmap.ic_cz_basic_64;
                }
            }
            else if (ApplicationLocale.IsSlovak)
            {
                switch (AppInfo.Instance.ApplicationVersionType)
                {
                    case ApplicationVersionTypeEnum.Basic: return Resource.Mipmap.ic_sk_basic_64;
                    // Slovak has no separate Premium icon: Pro and Premium fall through to the
                    // same drawable.
                    case ApplicationVersionTypeEnum.Pro:
                    case ApplicationVersionTypeEnum.Premium: return Resource.Mipmap.ic_sk_profesional_first_start_64;
                    default:
                        LogProvider.ErrorLog.LogError(LoggedError.Create("Unknown type of SK application version.", "Pohoda.Droid.Converters.ApplicationVersionIconValueConverter.Convert()"));
                        return Resource.Mipmap.ic_sk_basic_64;
                }
            }
            else
            {
                // The error is logged before the exception is thrown, and both carry the same
                // message with the current locale value.
                LogProvider.ErrorLog.LogError(LoggedError.Create($"Unknown type application locale '{AppInfo.Instance.ApplicationLocale}' (is not Czech or Slovak).", "Pohoda.Droid.Converters.ApplicationVersionIconValueConverter.Convert()"));
                throw new Exception($"Unknown type application locale '{AppInfo.Instance.ApplicationLocale}' (is not Czech or Slovak).");
            }
        }
    }
}
