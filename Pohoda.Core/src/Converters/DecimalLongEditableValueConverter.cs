/*
 * Lets the user type a decimal without the text box rewriting partial input. ConvertBack records
 * whether the typed text ends with a separator or starts with one, with or without a minus, and
 * then parses it. When the parameter is true and ConvertBack has run at least once, Convert
 * rebuilds those shapes. The four flags live on the converter instance and always reflect the most
 * recent ConvertBack.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class DecimalLongEditableValueConverter : MvxValueConverter<decimal?, string>
    {
        bool wasWithDot;
        bool wasWithoutZero;
        bool wasWithoutZeroNegative;
        bool wasSet;

        protected override decimal? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            wasWithDot = value.EndsWith(",") || value.EndsWith(".");
            wasWithoutZero = value.StartsWith(",") || value.StartsWith(".");
            wasWithoutZeroNegative = value.StartsWith("-,") || value.StartsWith("-.");
            wasSet = true;

            decimal parsedValue;
            // Spaces are removed and dots become commas, then the text is parsed in the current
            // culture. So "1 234.5" parses as 1234.5 where the comma is the decimal separator.
            // Unparsable text gives null.
            if (decimal.TryParse(value.Replace(" ", "").Replace(".", ","), out parsedValue))
            {
                return parsedValue;
            }
            return null;
        }

        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            // The parameter is cast to bool, so it must be a bool here.
            if (wasSet && (bool)parameter)
            {
                // Up to twenty decimals are kept so that typed digits are not rounded away.
                var formattedValue = value.Value.ToString("0.####################");

                // Restores a leading separator: ",5" parses to 0.5, which formats as "0,5" under a
                // comma culture and is shown as ",5".
                if (wasWithoutZero && formattedValue.StartsWith("0") && formattedValue.Length > 1)
                {
                    formattedValue = formattedValue.Substring(1);
                }

                // The same for negatives: "-,5" gives -0.5, which formats as "-0,5" and is shown
                // as "-,5".
                if (wasWithoutZeroNegative && formattedValue.StartsWith("-0") && formattedValue.Length > 2)
                {
                    formattedValue = "-" + formattedValue.Substring(2);
                }

                // A trailing separator is put back as a comma: "12," parses to 12 and is shown as
                // "12,".
                if (wasWithDot)
                {
                    formattedValue += ",";
                }

                return formattedValue;
            }

            // Without the editing flags, at most four decimals are shown.
            return value.Value.ToString("0.####");
        }
    }
}
