/*
 * Rejects a value whose text parses as a decimal zero; null and text that does not parse both
 * pass.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{

	public class NotZeroValidation : ValidationAttribute
	{

		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (value == null)
			{
				return ValidationResult.Success;
			}
			// Parsing uses the current culture, so where the dot is the separator both 0 and 0.00
			// fail.
			if (!decimal.TryParse(value.ToString(), out decimal result))
			{
				return ValidationResult.Success;
			}
			if (result != decimal.Zero)
			{
				return ValidationResult.Success;
			}
			// FormatErrorMessage inserts the member name into the attribute's ErrorMessage.
			return new ValidationResult(FormatErrorMessage(validationContext.MemberName), Enumerables.Create(validationContext.MemberName));
		}
	}
}
