/*
 * Converts strings in both directions by means of two string extensions, one for display and one
 * for values written back.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class NullIfEmptyValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.EmptyIfNullOrWhiteSpace();
        }

        protected override string ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value written back goes through NullIfWhiteSpace, so the model never receives
            // the text as typed without that check.
            return value.NullIfWhiteSpace();
        }
    }
}
