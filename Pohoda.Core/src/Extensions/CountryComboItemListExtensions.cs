/*
 * Finds the first country combo item whose code equals the given one, or null when none does.
 */
using System.Collections.Generic;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Extensions
{
	public static class CountryComboItemListExtensions
	{
		public static CountryComboItem FindByCode(this List<CountryComboItem> countryList, string countryCode)
		{
			return countryList.Find(x => x.Country.Code.Equals(countryCode));
		}
	}
}
