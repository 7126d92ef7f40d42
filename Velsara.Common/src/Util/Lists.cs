/*
 * Creates new List instances: Empty returns an empty list, and Create copies the given params
 * array into a list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Common.Util
{
    public static class Lists
    {
        public static List<T> Empty<T>()
        {
            return new List<T>();
        }

        public static List<T> Create<T>(params T[] items)
        {
            return items.ToList();
        }
    }
}
