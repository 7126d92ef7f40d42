/*
 * Converts decimals to float with a chosen rounding direction and formats them as grouped strings
 * with a bounded number of decimals. Also provides null and zero helpers for nullable decimals and
 * an int conversion that yields 0 for out-of-range values. Formatting goes through
 * GetNumberFormatInfo. It clones the current culture's NumberFormatInfo once per culture name and
 * caches it in a shared dictionary under a lock, so the Czech and Slovak separator change never
 * alters the culture object itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Velsara.Common.Extensions
{
    public static class DecimalExtensions
    {

        /// <summary>
        /// Every access goes through the lock in GetNumberFormatInfo. Cached instances are handed
        /// to callers directly and must stay unmodified.
        /// </summary>
        private static readonly Dictionary<string, NumberFormatInfo> NumberFormatInfos = new Dictionary<string, NumberFormatInfo>();

        #region ToSingle

        /// <summary>
        /// Ceil asks ToSingle to correct upward when the nearest float falls below dec; Floor
        /// corrects downward when it lands above.
        /// </summary>
        public static float ToSingleCeil(this decimal dec) => ToSingle(dec, true);

        public static float ToSingleFloor(this decimal dec) => ToSingle(dec, false);

        #endregion

        #region ToCzString

        /// <summary>
        /// Minimum and maximum are both 2, so the result always has exactly two decimals; in cs-CZ,
        /// 1234.5 gives 1 234,50.
        /// </summary>
        public static string ToCzString(this decimal dec) => ToCzString(dec, decimalPlaces: 2, minimumDecimalPlaces: 2, trimDecimalZeros: true);

        public static string ToCzStringOrEmptyString(this decimal dec)
        {
            // Any zero value, including 0.00, equals decimal.Zero and yields an empty string.
            if (dec == decimal.Zero)
            {
                return string.Empty;
            }

            return ToCzString(dec);
        }

        /// <param name="decimalPlaces">
        /// Example: 123.456 to 3 decimal places -> 123.456
        /// Example: 123.456 to 2 decimal places -> 123.46
        /// Example: 123.456 to 1 decimal place -> 123.5
        /// Example: 123.456 to 0 decimal place -> 123
        /// </param>
        public static string ToCzString(this decimal dec, byte decimalPlaces, byte minimumDecimalPlaces = 2, bool trimDecimalZeros = true)
        {
            if (decimalPlaces > 99)
            {
                decimalPlaces = 99; // standard supports max 99 decimal places
            }

            // minimumDecimalPlaces defaults to 2, so a decimalPlaces of 0 or 1 needs an explicit
            // smaller minimum, or this throws.
            if (minimumDecimalPlaces > decimalPlaces)
            {
                throw new ArgumentException($"Parameter '{nameof(minimumDecimalPlaces)}' cannot be greater than parameter '{nameof(decimalPlaces)}'.");
            }

            NumberFormatInfo numberFormat = GetNumberFormatInfo();

            if (trimDecimalZeros)
            {
                // Emits required zeros up to the minimum and optional # digits up to the maximum.
                // With decimalPlaces 3 and minimum 2 the format is #,##0.00#, so 123.4 prints
                // 123.40 and 123.4567 rounds to 123.457.
                return dec.ToString($"#,##0.{new string('0', minimumDecimalPlaces)}{new string('#', decimalPlaces - minimumDecimalPlaces)}", numberFormat);
            }
            else
            {
                // Pads to a fixed count of decimals with zeros.
                return dec.ToString($"#,##0.{new string('0', decimalPlaces)}", numberFormat);
            }
        }

        #endregion

        /// <summary>
        /// Convert.ToSingle rounds to the nearest float, which may lie on either side of dec. When
        /// it lands on the wrong side for the requested direction, the float is printed in
        /// invariant exponent form, such as 1.234500E+003. Its mantissa is then moved by one unit
        /// in the sixth decimal place, and mantissa and power of ten are multiplied back together
        /// as floats.
        /// </summary>
        private static float ToSingle(decimal dec, bool ceil)
        {
            float result = Convert.ToSingle(dec);
            try
            {
                decimal resultDec = Convert.ToDecimal(result);
                if ((ceil && resultDec < dec)
                 || (ceil == false && resultDec > dec))
                {
                    string sresult = result.ToString("E", CultureInfo.InvariantCulture);
                    int ePos = sresult.IndexOf('E');
                    string mant = sresult.Substring(0, ePos);       // mantissa
                    string sexp = sresult.Substring(ePos + 1);      // exponent

                    int resultAdjust = ceil ? 1 : -1;
                    decimal mantD = decimal.Parse(mant, NumberStyles.Any, CultureInfo.InvariantCulture);
                    decimal mantDAdjusted = mantD + resultAdjust * 0.000001m;
                    decimal expD = decimal.Parse(sexp, NumberStyles.Any, CultureInfo.InvariantCulture);

                    // handle case like 9.9999995 -> 10.000000
                    int pow = Convert.ToInt32(Math.Floor(mantDAdjusted)) - Convert.ToInt32(Math.Floor(mantD));
                    // pow is the change in the mantissa's integer part caused by the nudge. When
                    // it is nonzero, the original mantissa is scaled by ten, the nudge is
                    // reapplied and the exponent is shifted by pow.
                    if (pow != 0)
                    {
                        mantD = pow > 0 ? mantD / 10 : mantD * 10;
                        mantDAdjusted = mantD + resultAdjust * 0.000001m;
                    }
                    expD += pow;

                    result = (float)mantDAdjusted * (float)Math.Pow(10, (double)expD);
                }
            }
            catch (Exception xcp)   // eg overflow
            {
            }
            // If any step throws, result is still the plain nearest-float conversion.
            return result;
        }

        public static decimal? ZeroToNull(this decimal? value)
        {
            return value == 0 ? null : value;
        }

        public static bool IsNullOrZero(this decimal? value)
        {
            return !value.HasValue || value.Value == 0;
        }

        public static bool HasValueAndDiffersFromZero(this decimal? value)
        {
            return value.HasValue && value.Value != 0;
        }

        /// <summary>
        /// Null, zero and values outside the int range give 0. Other values are truncated toward
        /// zero by decimal.ToInt32, so 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        public static int ConvertToInt(this decimal? value)
        {
            return value == null || value.Value == decimal.Zero || value.Value > int.MaxValue || value.Value < int.MinValue
                ? 0
                : decimal.ToInt32(value.Value);
        }

        /// <summary>
        /// Follows the same rules as the nullable overload, minus the null case.
        /// </summary>
        public static int ConvertToInt(this decimal value)
        {
            return value == decimal.Zero || value > int.MaxValue || value < int.MinValue
                ? 0
                : decimal.ToInt32(value);
        }

        /// <summary>
        /// Získá z <see cref="CultureInfo.CurrentCulture"/> objekt <see cref="NumberFormatInfo"/> a pokud se kultura jmenuje <c>cs-CZ</c>
        /// nebo <c>sk-SK</c>, jako oddělovač tisíců nastaví místo mezery uzavřenou mezeru.
        /// </summary>
        /// <returns>peněžní formát pro kulturu <see cref="CultureInfo.CurrentCulture"/></returns>
        private static NumberFormatInfo GetNumberFormatInfo()
        {
            lock (NumberFormatInfos)
            {
                // Keyed by culture name, so each distinct CurrentCulture gets its own format,
                // built on first use.
                if (NumberFormatInfos.TryGetValue(CultureInfo.CurrentCulture.Name, out NumberFormatInfo value))
                {
                    return value;
                }

                // Cloning keeps the separator change below off the culture's own NumberFormatInfo.
                NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

                if (CultureInfo.CurrentCulture.Name == "cs-CZ" || CultureInfo.CurrentCulture.Name == "sk-SK")
                {
                    numberFormat.CurrencyGroupSeparator = numberFormat.NumberGroupSeparator = numberFormat.PercentGroupSeparator = " "; // uzavřena mezera
                }

                NumberFormatInfos[CultureInfo.CurrentCulture.Name] = numberFormat;
                return NumberFormatInfos[CultureInfo.CurrentCulture.Name];
            }
        }

    }
}
