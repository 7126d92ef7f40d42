using System;
using System.Globalization;
using System.Linq;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Shows a five-digit postal code in its usual form, "123 45"; anything else is shown as it is.
    /// </summary>
    public class ZipValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            var digits = value?.Replace(" ", "");
            if (digits == null || digits.Length != 5 || !digits.All(char.IsDigit))
                return value;

            return digits.Substring(0, 3) + " " + digits.Substring(3);
        }

        protected override string ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.Replace(" ", "");
        }
    }
}
