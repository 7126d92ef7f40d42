/*
 * Gives a currency's display text: its symbol, or its code when NullIfWhiteSpace turns the symbol
 * into null.
 */
using Pohoda.Core.DataModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
	public static class CurrencyExtensions
	{
		public static string GetSymbolOrCode(this Currency currency)
		{
			return currency.Symbol.NullIfWhiteSpace() ?? currency.Code;
		}
	}
}
