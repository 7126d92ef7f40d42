/*
 * Binding converter that turns the VAT payer flag into the shared yes or no display text.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class VatPayerValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? SharedStrings.VatPayerYes : SharedStrings.VatPayerNo;
        }
    }
}
