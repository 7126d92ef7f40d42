/*
 * Null-tolerant List helpers. EmptyIfNull returns a fresh list that is not assigned back to the
 * caller's variable.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Common.Extensions
{
    public static class ListExtensions
    {
        /// <see cref="StringExtensions.EmptyIfNull"/>
        public static List<T> EmptyIfNull<T>(this List<T> list) => list ?? new List<T>();

        public static bool IsNullOrEmpty<T>(this List<T> list) => list == null || !list.Any();

        /// <summary>
        /// Contains uses default equality and scans the whole list, so each call is linear in its
        /// length.
        /// </summary>
        public static void AddIfNotExists<T>(this List<T> list, T item)
        {
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }
    }
}
