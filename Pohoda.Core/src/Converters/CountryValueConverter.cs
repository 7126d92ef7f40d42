/*
 * Looks up a country code in the session's country list and returns the country's name. When
 * FindByCode returns null for the code, the result is an empty string.
 */
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using System;
using MvvmCross.Converters;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class CountryValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            CountryComboItem countryItem = App.Session.Countries.FindByCode(value);
            if (countryItem == null)
                return "";
            return countryItem.Name;
        }
    }
}
