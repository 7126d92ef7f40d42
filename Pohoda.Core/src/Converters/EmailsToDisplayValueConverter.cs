/*
 * Shortens a semicolon-separated e-mail string for display by passing it through two string
 * extensions.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class EmailsToDisplayValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is passed through unchanged, so the extensions never see a null string.
            if (value == null)
            {
                return null;
            }
            return value.SplitEmailsSeparatedWithSemicolon().FormatForDisplayAsFirstAndCountOfOthers();
        }
    }
}
