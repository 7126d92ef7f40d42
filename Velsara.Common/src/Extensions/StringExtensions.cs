using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Velsara.Common.Resources;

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

        public static string EmptyIfNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value) ? string.Empty : value;

        public static string SpaceIfNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value) ? " " : value;

        /// <summary>
        /// Lower case without accents, so searching ignores both. Null stays null.
        /// </summary>
        public static string NormalizeForSearch(this string value) => value?.RemoveDiacritics().ToLowerInvariant();

        /// <summary>
        /// Addresses of a list separated by semicolons, trimmed, without empty entries.
        /// </summary>
        public static IEnumerable<string> SplitEmailsSeparatedWithSemicolon(this string emails) =>
            (emails ?? string.Empty).Split(';').Select(e => e.Trim()).Where(e => e.Length > 0);

        /// <summary>
        /// The first value alone, or the first value with the count of the others (e.g. three
        /// addresses give the first one and 2).
        /// </summary>
        public static string FormatForDisplayAsFirstAndCountOfOthers(this IEnumerable<string> values)
        {
            var list = values.ToList();
            if (list.Count == 0)
            {
                return string.Empty;
            }

            int othersCount = list.Count - 1;
            if (othersCount == 0)
            {
                return list[0];
            }

            return string.Format(othersCount <= 4 ? Strings.ValueAndCountOfOthersForFew : Strings.ValueAndCountOfOthersForMore, list[0], othersCount);
        }

        /// <summary>
        /// Replaces each character that a file name may not hold, e.g. "FV/2023:1" with "_" gives
        /// "FV_2023_1".
        /// </summary>
        public static string ReplaceInvalidPathCharacters(this string value, string replacement) =>
            value == null ? null : Regex.Replace(value, @"[\\/:*?""<>|\x00-\x1f]", replacement);

        /// <summary>
        /// Drops the given number of lines from the start, e.g. the frames of the callers that
        /// read a stack trace. Null stays null.
        /// </summary>
        public static string RemoveLinesFromStart(this string value, int count) =>
            value == null ? null : string.Join(Environment.NewLine, value.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Skip(count));

        public static string RemoveHtmlTags(this string value) => value == null ? null : Regex.Replace(value, "<[^>]*>", string.Empty);
    }
}
