/*
 * Membership tests that check whether a value appears among given values through Contains, plus a
 * helper that wraps one item as a lazy one-element sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Common.Extensions
{
	public static class CommonExtensions
	{
		public static bool NotIn<T>(this T value, params T[] values) => !value.In(values);
		public static bool NotIn<T>(this T value, IEnumerable<T> values) => !values.Contains(value);
		public static bool In<T>(this T value, params T[] values) => value.In(values.AsEnumerable());
		public static bool In<T>(this T value, IEnumerable<T> values) => values.Contains(value);
		public static IEnumerable<T> ToEnumerable<T>(this T item)
		{
			yield return item;
		}
	}
}
