/*
 * Checks a country combo item's code against one code or against an array of codes.
 */
using Pohoda.Core.DataTypes;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
	public static class CountryComboItemExtensions
	{
		public static bool HasCountryCode(this CountryComboItem countryComboItem, string countryCode)
		{
			// Equals is called on the stored code, so a null Code throws.
			return countryComboItem.Country.Code.Equals(countryCode);
		}

		public static bool HasCountryCodeOneOf(this CountryComboItem countryComboItem, string[] czechAndSlovakCountryCodes)
		{
			return countryComboItem.Country.Code.In(czechAndSlovakCountryCodes);
		}
	}
}
