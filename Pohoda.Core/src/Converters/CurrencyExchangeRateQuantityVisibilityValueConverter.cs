/*
 * Shows the exchange-rate quantity only when it carries information: null, 0 and 1 collapse it,
 * and any other value, such as 100, shows it.
 */
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class CurrencyExchangeRateQuantityVisibilityValueConverter : MvxBaseVisibilityValueConverter<int?>
    {
        protected override MvxVisibility Convert(int? value, object parameter, CultureInfo culture)
        {
            if (!value.HasValue || value == 1 || value == 0)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
