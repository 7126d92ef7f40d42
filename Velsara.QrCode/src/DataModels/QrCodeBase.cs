/*
 * Provides shared helpers for QR code models: decimal strings are normalised to fixed decimal
 * places with en-US formatting, and text is cut to the StringLength of the property's
 * QrCodePropertyAttribute, which is located by reflection.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using Velsara.QrCode.Attributes;

namespace Velsara.QrCode.DataModels
{
    public abstract class QrCodeBase
    {
        private static CultureInfo Culture
        {
            get { return new CultureInfo("en-US"); }
        }

        /// <summary>
        /// Parsing follows the current culture, while output always uses a dot, so "12.5" becomes
        /// "12.50" under a dot-decimal culture.
        /// </summary>
        protected static string FormatDecimalNumber(string value)
        {
            return string.Format(Culture, "{0:0.00}", decimal.Parse(value));
        }

        protected static string FormatDecimalNumberWithRounding(string value, int places)
        {
            // decimal.Round uses banker's rounding by default, so with places 3, "1.2345" becomes
            // 1.234 and the format string "{0:0.000}" prints "1.234".
            decimal parsedValue = decimal.Round(decimal.Parse(value), places);
            string formatString = "{0:0." + new string('0', places) + "}";
            return string.Format(Culture, formatString, parsedValue);
        }

        protected string ShortenTextToMaximumLength(string nameOfProperty, string value)
        {
            // Works on the runtime type, so properties declared in derived classes are found; an
            // InvoiceQrCodePropertyAttribute also matches as a subtype.
            int amountCharactersToKeep = GetType()
                .GetRuntimeProperties()
                .FirstOrDefault(x => x.Name == nameOfProperty)
                .GetCustomAttribute<QrCodePropertyAttribute>()
                .StringLength;

            if (value.Length <= amountCharactersToKeep)
            {
                return value;
            }

            return value.Substring(0, amountCharactersToKeep);
        }
    }
}
