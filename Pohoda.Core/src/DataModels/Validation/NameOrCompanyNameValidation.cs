/*
 * For entities implementing IAddressName, at least one of company name or name must contain a
 * non-whitespace character. The error goes to the validated member, and other objects pass.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Interfaces;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	public class NameOrCompanyNameValidation : ValidationAttribute
	{

		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			IEnumerable<string> memberNames = Enumerables.Create(validationContext.MemberName);
			if (validationContext.ObjectInstance is IAddressName addressName)
			{
				return string.IsNullOrWhiteSpace(addressName.CompanyName) && string.IsNullOrWhiteSpace(addressName.Name) ? new ValidationResult(SharedStrings.ErrorNoNameOrCompanyName, memberNames) : ValidationResult.Success;
			}
			return ValidationResult.Success;
		}
	}
}
