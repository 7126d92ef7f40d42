using System;
using System.Collections.Generic;

namespace Velsara.Common.Extensions
{
	public static class ArrayExtensions
	{
		/// <summary>
		/// Copies length items from index; throws if the range runs past the end of data.
		/// </summary>
		public static T[] SubArray<T>(this T[] data, int index, int length)
		{
			var result = new T[length];
			Array.Copy(data, index, result, 0, length);
			return result;
		}

		/// <summary>
		/// A new list holding the items in their order.
		/// </summary>
		public static List<T> Create<T>(this T[] items)
		{
			return new List<T>(items);
		}
	}
}
