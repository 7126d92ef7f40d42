/*
 * Gives a country's display name from the session's country list, or an empty string for an
 * unknown code.
 */
using System;
using Velsara.Common.Extensions;
using Pohoda.Core;

namespace Pohoda.Core.Extensions
{
	public static class CultureInfoExtensions
	{
		public static string GetCountryTextByCultureInfoAndCountryCode(this System.Globalization.CultureInfo cultureInfo, string countryCode)
		{
			var country = App.Session.Countries.FindByCode(countryCode)?.Country;
			if (country == null)
			{
				return string.Empty;
			}

			// A null culture, or any comparison rules other than the English ones, selects the
			// local Name.
			return (cultureInfo != null && cultureInfo.CompareInfo.Equals(Constants.CultureInfoConstants.EnglishCultureInfo.CompareInfo) == true
				? country.EnglishName
				: country.Name).EmptyIfNull();
		}
	}
}
