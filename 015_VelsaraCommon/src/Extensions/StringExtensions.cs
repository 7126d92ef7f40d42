using System.Globalization;
using System.Linq;
using System.Text;

namespace Velsara.Common.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        public static string EmptyIfNull(this string value) => value ?? string.Empty;

        public static string NullIfEmpty(this string value) => string.IsNullOrEmpty(value) ? null : value;

        public static string NullIfWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value) ? null : value;

        /// <summary>
        /// Null stays null.
        /// </summary>
        public static string RemoveWhiteSpaces(this string value) => value == null ? null : new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());

        /// <summary>
        /// Strips accents, e.g. "Žluťoučký" gives "Zlutoucky". Null stays null.
        /// </summary>
        public static string RemoveDiacritics(this string value)
        {
            if (value == null)
            {
                return null;
            }

            var result = new StringBuilder(value.Length);
            foreach (char c in value.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    result.Append(c);
                }
            }

            return result.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
