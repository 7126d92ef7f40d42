using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.GeneralListItems;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// The name of the price type (with or without VAT) of a price that does or does not include
    /// VAT; a price type not in the list shows an empty string.
    /// </summary>
    public class PriceTypeValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return PriceType.Items.Find(x => !x.IsReverseCharge && x.IsVatIncluded == value)?.Value ?? string.Empty;
        }
    }
}
