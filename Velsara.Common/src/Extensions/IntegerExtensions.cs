/*
 * Picks a word form from a count and formats integers with the current culture's grouping.
 */
using System.Globalization;

namespace Velsara.Common.Extensions
{
    public static class IntegerExtensions
    {
        /// <summary>
        /// Only 1 and the range 2 to 4 get their own forms. Every other count, including 0,
        /// negatives and 22, gets wordFiveAndMore.
        /// </summary>
        public static string GetCorrectWordFormByCount(this int count, string wordFiveAndMore, string wordForTwoToFour, string wordForOne)
        {
            if (count == 1)
            {
                return wordForOne;
            }

            if (count >= 2 && count <= 4)
            {
                return wordForTwoToFour;
            }

            return wordFiveAndMore;
        }

        public static bool IsNullOrZero(this int? number) => number == null || number.Value == 0;

        public static string ToCzStringOrEmptyString(this int number)
        {
            if (number == 0)
            {
                return string.Empty;
            }

            // Uses CurrentCulture's own group separator, not the cached format from
            // DecimalExtensions.
            return number.ToString("N0", CultureInfo.CurrentCulture);
        }
    }
}
