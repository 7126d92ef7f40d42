/*
 * Binding converter that upper-cases a string using the binding's culture, or the current culture
 * when none is given; a null string stays null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class UpperCaseValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToUpper(culture ?? CultureInfo.CurrentCulture);
        }
    }
}
