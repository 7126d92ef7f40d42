/*
 * Finds a foreign-currency document's currency by Guid in the given list, or in the session's
 * currencies when the list is null. No match gives null.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using JetBrains.Annotations;
using Pohoda.Core;

namespace Pohoda.Core.Extensions
{
	public static class CurrencySupportExtensions
	{
		[CanBeNull]
		public static Currency GetCurrency(this IForeignCurrencyDocument currencyDocument, IEnumerable<Currency> currencies = null)
		{
			currencies ??= App.Session.Currencies;
			return currencies.FirstOrDefault(c => c.Guid == currencyDocument.CurrencyGuid);
		}
	}
}
