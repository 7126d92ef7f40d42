/*
 * Rejects an advance invoice whose total lies outside the allowed range. It uses the
 * foreign-currency total when the document is in foreign currency and the total with VAT
 * otherwise.
 */
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Util;


namespace Pohoda.Core.DataModels.Validation
{
	[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
	public class AdvanceInvoiceTotalPriceValidation : ValidationAttribute
	{
		/// <summary>
		/// Returns whether validation has passed 
		/// </summary>
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			AdvanceInvoice entity = validationContext.ObjectInstance as AdvanceInvoice;
			if (entity == null)
			{
				return ValidationResult.Success;
			}
			decimal total = entity.IsDocumentInForeignCurrency ? entity.TotalPriceInForeignCurrency :entity.TotalPriceWithVAT;
			// Both ends are exclusive: zero and negative totals fail, and so does a total equal to
			// or above the upper bound.
			if (total <= 0 || total >= 922337203685477.5807m)
			{
				return new ValidationResult(SharedStrings.AdvanceInvoiceTotalPriceValidation, Enumerables.Create(validationContext.MemberName));
			}
			return ValidationResult.Success;
		}
	}
}
