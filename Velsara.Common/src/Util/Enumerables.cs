using System.Collections.Generic;
using System.Linq;

namespace Velsara.Common.Util
{
    public static class Enumerables
    {
        /// <summary>
        /// Returns the params array itself, so a caller that passes an array gets the same instance
        /// back.
        /// </summary>
        public static IEnumerable<T> Create<T>(params T[] items)
        {
            return items;
        }

        /// <summary>
        /// Concatenates multiple enumerables of type T into one enumerable of type T.
        /// </summary>
        public static IEnumerable<T> ConcatEnumerables<T>(
            params IEnumerable<T>[] enumerables)
        {
            // Lazy: each enumerable is read only when iteration reaches it, and a null entry
            // throws at that point.
            return enumerables.SelectMany(enumerable => enumerable.Select(item => item));
        }
    }
}
