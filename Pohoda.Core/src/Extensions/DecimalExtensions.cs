/*
 * Formats decimals as currency text through one shared converter, or as SQL literals.
 */
using System;
using System.Globalization;
using Pohoda.Core.Converters;

namespace Pohoda.Core.Extensions
{
	public static class DecimalExtensions
	{
		private static readonly CurrencyValueConverter CurrencyConverter = new CurrencyValueConverter();

		public static string ToCurrencyString(this decimal amount)
		{
			return (string) CurrencyConverter.Convert(amount, typeof(string), null, CultureInfo.CurrentCulture);
		}

		public static string ToSqlValue(this decimal value)
		{
			// The default format has no group separators, so 1234.5 in a comma culture prints as
			// 1234,5 and becomes 1234.5.
			return value.ToString(CultureInfo.CurrentCulture).Replace(',', '.'); // SQL nepracuje s desetinnou čárkou
		}
	}
}
