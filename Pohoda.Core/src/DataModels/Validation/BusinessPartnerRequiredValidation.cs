/*
 * Requires a business partner on entities implementing IBusinessPartnerRequired: either a partner
 * Guid or a non-empty company name or name is enough, and other objects pass.
 */
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Interfaces;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
	public class BusinessPartnerRequiredValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			var entity = validationContext.ObjectInstance as IBusinessPartnerRequired;
			if (entity == null)
			{
				return ValidationResult.Success;
			}

			if (entity.BusinessPartnerGuid.IsNullOrEmpty() == false || string.IsNullOrEmpty(entity.CompanyNameOrName) == false)
			{
				return ValidationResult.Success;
			}

			// The error is always attached to BusinessPartnerGuid, whichever member carries the
			// attribute.
			return new ValidationResult(SharedStrings.BusinessPartnerCannotBeEmpty, new[] { "BusinessPartnerGuid" });
		}
	}
}
