/*
 * Formats a nullable price for an editable field with up to four decimals. The parameter is a
 * boxed bool that means edit mode, and it must be a bool or the casts throw. After a ConvertBack,
 * edit mode rebuilds the text the user typed, while display mode uses a grouped number format.
 * Unlike the two-decimal converter, it never pads decimals when edit mode is entered.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class PriceLongEditableValueConverter : MvxValueConverter<decimal?, string>
    {
        private bool wasWithDot = false;
        private bool wasWithoutZero = false;
        private bool wasWithoutZeroNegative = false;
        private bool wasSet = false;

        public PriceLongEditableValueConverter()
        {
            wasWithDot = false;
            wasWithoutZero = false;
            wasWithoutZeroNegative = false;
            wasSet = false;
        }

        protected override decimal? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            // Records the shape of the typed text (trailing separator, leading separator, negative
            // leading separator) for Convert to rebuild it.
            wasWithDot = value.EndsWith(",") || value.EndsWith(".");
            wasWithoutZero = value.StartsWith(",") || value.StartsWith(".");
            wasWithoutZeroNegative = value.StartsWith("-,") || value.StartsWith("-.");
            wasSet = true;
            // Dots are changed to the decimal separator of the current culture before parsing.
            if (decimal.TryParse(value.Replace(" ", "").Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator), out decimal number))
            {
                return number;
            }
            return null;
        }

        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // With no value, edit mode shows an empty field and display mode shows "0,00".
                if ((bool)parameter)
                {
                    return string.Empty;
                }
                return "0,00";
            }
            // Before any ConvertBack, the display format is used even in edit mode.
            if (wasSet && (bool)parameter)
            {
                string returnStringEdit = value.ToString();
                // Removes the zero that printing adds, so ",5" stays ",5" and "-,5" stays "-,5"
                // instead of becoming "0,5" or "-0,5".
                if (wasWithoutZero && returnStringEdit.StartsWith("0") && returnStringEdit.Length > 1)
                {
                    returnStringEdit = returnStringEdit.Substring(1);
                }
                if (wasWithoutZeroNegative && returnStringEdit.StartsWith("-0") && returnStringEdit.Length > 2)
                {
                    returnStringEdit = "-" + returnStringEdit.Substring(2);
                }

                if (wasWithDot)
                {
                    returnStringEdit += ",";
                }

                return returnStringEdit;
            }
            // Groups thousands and shows two to four decimals, so 1234.5 prints as "1,234.50" in a
            // culture that uses a comma for grouping and a dot for decimals.
            return value.Value.ToString("###,###,###,##0.00##");
        }
    }
}
