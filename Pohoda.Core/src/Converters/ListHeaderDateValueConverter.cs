/*
 * Formats a date as a list group header using the current culture's year-month pattern ("Y"),
 * without the day or time.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class ListHeaderDateValueConverter : MvxValueConverter<DateTime, string>
    {
        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString("Y");
        }
    }
}
