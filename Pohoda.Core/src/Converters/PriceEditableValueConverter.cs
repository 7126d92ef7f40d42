/*
 * Formats a nullable price for an editable field. The parameter is a boxed bool that means edit
 * mode, and a missing or non-bool parameter makes the casts throw. ConvertBack records how the
 * user typed the number, and Convert then rebuilds that form in edit mode so that partial input
 * like "12," or ",5" is not rewritten while it is being typed. Outside edit mode the value is
 * shown as currency without the home currency shortcut. The state is held per instance, so
 * ConvertBack must run before Convert for the typed form to be restored.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class PriceEditableValueConverter : MvxValueConverter<decimal?, string>
    {
        /// <summary>
        /// Starts as true so that the first edit-mode display is not padded with zeros.
        /// </summary>
        private bool isInEditModePrevious = true;
        private bool wasWithDot = false;
        private bool wasWithoutZero = false;
        private bool wasWithoutZeroNegative = false;
        /// <summary>
        /// Stays false until the first ConvertBack, and until then Convert always uses the display
        /// format.
        /// </summary>
        private bool wasSet = false;

        protected override decimal? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            // These three flags describe the last typed text: a trailing separator, a leading
            // separator with no zero, and a leading minus followed by a separator.
            wasWithDot = value.EndsWith(",") || value.EndsWith(".");
            wasWithoutZero = value.StartsWith(",") || value.StartsWith(".");
            wasWithoutZeroNegative = value.StartsWith("-,") || value.StartsWith("-.");
            wasSet = true;
            // Spaces are removed and dots become commas, so "1 234.5" is parsed as "1234,5" in the
            // current culture.
            if (decimal.TryParse(value.Replace(" ", "").Replace(".", ","), out decimal number))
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
            // Edit mode rebuilds the typed form from the parsed number; for example, ",5" parses
            // to 0.5, which prints as "0,5", and the leading zero is then removed to give ",5"
            // again.
            if (wasSet)
            {
                if ((bool)parameter)
                {
                    string returnStringEdit = value.ToString();
                    // The length check keeps a lone "0" intact.
                    if (wasWithoutZero && returnStringEdit.StartsWith("0") && returnStringEdit.Length > 1)
                    {
                        returnStringEdit = returnStringEdit.Substring(1);
                    }
                    if (wasWithoutZeroNegative && returnStringEdit.StartsWith("-0") && returnStringEdit.Length > 2)
                    {
                        returnStringEdit = "-" + returnStringEdit.Substring(2);
                    }

                    // Typing "12," parses to 12, so the comma is added back and the cursor text
                    // does not lose it.
                    if (wasWithDot)
                    {
                        returnStringEdit += ",";
                    }

                    // On a switch from display mode into edit mode, the text is padded to two
                    // decimals: "12" becomes "12,00" and "12,5" becomes "12,50". The checks look
                    // for ',' and act only where the formatted number uses a comma.
                    if (!isInEditModePrevious)
                    {
                        if (!returnStringEdit.Contains(","))
                        {
                            returnStringEdit += ",00";
                        }
                        else if (returnStringEdit.IndexOf(',') + 1 == returnStringEdit.Length)
                        {
                            returnStringEdit += "00";
                        }
                        else if (returnStringEdit.IndexOf(',') + 2 == returnStringEdit.Length)
                        {
                            returnStringEdit += "0";
                        }
                    }
                    isInEditModePrevious = true;
                    return returnStringEdit;
                }
                else
                {
                    isInEditModePrevious = false;
                }
            }
            // Display mode uses the culture's currency format with two decimals, then removes a
            // space followed by the home currency shortcut.
            return value.Value.ToString("C2").Replace(" " + SharedStrings.HomeCurrencyShortcut, "");
        }
    }
}
