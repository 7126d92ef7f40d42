using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Vraci prvni pismeno z text a jestli je text prazdny, tak vrati prazdny text.
    /// </summary>
    public class FirstLetterValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Whitespace-only text gives an empty string. Leading spaces are kept, so " ab" yields
            // " ".
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value.ToUpper()[0].ToString();
            }
            return string.Empty;
        }
    }
}
