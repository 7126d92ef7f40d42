/*
 * Object-level check that a ReceivedOrder has a business partner, reporting failure against
 * BusinessPartnerGuid; the validated value is ignored and any other instance passes.
 */
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
	public class ReceivedOrderBusinessPartnerValidation : ValidationAttribute
	{
		override protected ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (!(validationContext.ObjectInstance is ReceivedOrder receivedOrder))
			{
				return ValidationResult.Success;
			}

			if (!receivedOrder.BusinessPartnerGuid.IsNullOrEmpty())
			{
				return ValidationResult.Success;
			}

			return new ValidationResult(SharedStrings.BusinessPartnerCannotBeEmpty, new[] { nameof(Documents.ReceivedOrder.BusinessPartnerGuid) });
		}
	}
}
