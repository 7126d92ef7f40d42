using System.Collections.Generic;
using System.Linq;

namespace Velsara.CertValidator.Util
{
    public static class CommonExtensions
    {
        public static string JoinStringsWith(this IEnumerable<string> strings, string separator) => string.Join(separator, strings);

        /// <summary>
        /// Checks if given object is member of given list.
        /// </summary>
        /// <typeparam name="T">Type of compared object. It should implement Equals method</typeparam>
        /// <param name="value">Compared object.</param>
        /// <param name="values">List of possible members.</param>
        /// <returns>True if object is member of given list.</returns>
        public static bool In<T>(this T value, params T[] values) => value.In(values.AsEnumerable());

        /// <summary>
        /// Checks if given object is member of given list.
        /// </summary>
        /// <typeparam name="T">Type of compared object. It should implement Equals method</typeparam>
        /// <param name="value">Compared object.</param>
        /// <param name="values">List of possible members.</param>
        /// <returns>True if object is member of given list.</returns>
        public static bool In<T>(this T value, IEnumerable<T> values) => values.Contains(value);

        /// <summary>
        /// Checks if given object is member of given list.
        /// </summary>
        /// <typeparam name="T">Type of compared object. It should implement Equals method</typeparam>
        /// <param name="value">Compared object.</param>
        /// <param name="values">List of possible members.</param>
        /// <returns>True if object is member of given list.</returns>
        public static bool In<T>(this T? value, params T[] values) where T : struct => value.In(values.AsEnumerable());

        /// <summary>
        /// Checks if given object is member of given list.
        /// </summary>
        /// <typeparam name="T">Type of compared object. It should implement Equals method</typeparam>
        /// <param name="value">Compared object.</param>
        /// <param name="values">List of possible members.</param>
        /// <returns>True if object is member of given list.</returns>
        public static bool In<T>(this T? value, IEnumerable<T> values) where T : struct
        {
            if (!value.HasValue) return false;
            return value.Value.In(values);
        }

        /// <summary>
        /// Checks if given object is not member of given list.
        /// </summary>
        /// <typeparam name="T">Type of compared object. It should implement Equals method</typeparam>
        /// <param name="value">Compared object.</param>
        /// <param name="values">List of possible members.</param>
        /// <returns>True if object not member of given list.</returns>
        public static bool NotIn<T>(this T value, params T[] values) => !value.In(values);
    }
}
