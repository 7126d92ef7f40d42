/*
 * Checks the format of a value on a BusinessPartner or DocumentAddress, choosing the pattern by
 * the entity's country; empty values and other objects pass.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Pohoda.Core.Constants;
using Pohoda.Core.DataTypes;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
	public class IcValidation : ValidationAttribute
	{
		/// <summary>
		/// Interpolation yields ^\d{0,8}$, which allows up to eight digits, so 12345678 passes
		/// while 123456789 or 12A45 fail.
		/// </summary>
		private static readonly string patternForCzechAndSlovak = $@"^\d{{{0},{8}}}$";

		/// <summary>
		/// Yields ^\w{0,15}$, which allows up to fifteen word characters (letters, digits or
		/// underscore) with no spaces or dashes.
		/// </summary>
		private static readonly string patternForOtherCountries = $@"^\w{{{0},{15}}}$";

		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			// && binds tighter than ||, so only instances that are neither of the two types skip
			// the check.
			if (value == null || string.IsNullOrEmpty(value.ToString()) || validationContext.ObjectInstance is not BusinessPartner && validationContext.ObjectInstance is not DocumentAddress)
			{
				return ValidationResult.Success;
			}

			string pattern = patternForCzechAndSlovak;
			if (validationContext.ObjectInstance is BusinessPartner businessPartner && businessPartner.Country.NotIn(CountryConstants.CzechAndSlovakCountryCodes))
			{
				pattern = patternForOtherCountries;
			}
			else if (validationContext.ObjectInstance is DocumentAddress documentAddress && documentAddress.Country.NotIn(CountryConstants.CzechAndSlovakCountryCodes))
			{
				pattern = patternForOtherCountries;
			}
			if (Regex.IsMatch(value.ToString(), pattern) == false)
			{
				return new ValidationResult(SharedStrings.ValidationInvalidIc, new[] { validationContext.MemberName });
			}

			return ValidationResult.Success;
		}
	}
}
