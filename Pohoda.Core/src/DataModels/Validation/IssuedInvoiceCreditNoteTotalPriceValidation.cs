/*
 * Class-level check that an issued credit note's total is not negative, using the foreign-currency
 * total for foreign-currency documents and the total with VAT otherwise; zero passes.
 */
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class IssuedInvoiceCreditNoteTotalPriceValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			IssuedInvoiceCreditNote doc = validationContext.ObjectInstance as IssuedInvoiceCreditNote;
			if (doc == null)
			{
				return ValidationResult.Success;
			}
			decimal total = doc.IsDocumentInForeignCurrency ? doc.TotalPriceInForeignCurrency :doc.TotalPriceWithVAT;
			if (total < 0)
			{
				// For a class-level attribute the context's MemberName is usually null, so the
				// result is keyed by DisplayName instead.
				return new ValidationResult(SharedStrings.IssuedInvoiceCreditNoteTotalPriceValidationMessage, Enumerables.Create(validationContext.DisplayName));
			}
			return ValidationResult.Success;
		}
	}
}
