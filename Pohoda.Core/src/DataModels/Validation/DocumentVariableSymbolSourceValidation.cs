/*
 * For a business partner, checks that the field chosen as the variable symbol source is filled:
 * the partner number or the contract number must not be blank or whitespace. Null values, other
 * sources and other objects pass.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Constants;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
	public class DocumentVariableSymbolSourceValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (value == null || validationContext.ObjectInstance is not BusinessPartner bp)
			{
				return ValidationResult.Success;
			}

			switch ((Velsara.Common.Constants.Enums.DocumentVariableSymbolSourceEnum)value)
			{
				case Velsara.Common.Constants.Enums.DocumentVariableSymbolSourceEnum.BusinessPartnerNumber:
					// The error is attached to the missing field, Number or Contract, not to the
					// member being validated.
					return bp.Number.IsNullOrWhiteSpace() == false ? ValidationResult.Success : new ValidationResult(SharedStrings.SetBusinessPartnerNumber, new string[] { nameof(bp.Number) });
				case Velsara.Common.Constants.Enums.DocumentVariableSymbolSourceEnum.BusinessPartnerContractNumber:
					return bp.Contract.IsNullOrWhiteSpace() == false ? ValidationResult.Success : new ValidationResult(SharedStrings.SetBusinessPartnerContractNumber, new string[] { nameof(bp.Contract) });
			}
			return ValidationResult.Success;
		}
	}
}
