/*
 * Requires a liquidation date on or after the document date, which is read from the validation
 * context's Items under the key Date. Without that entry, or for ReceivedInvoiceLiquidation, the
 * date passes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels.Validation
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class LiquidationDateValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			DateTime newDate;
			if (value is DateTime dateTime)
			{
				newDate = dateTime;
			}
			else
			{
				return ValidationResult.Success;
			}

			// The exact-type comparison exempts only ReceivedInvoiceLiquidation itself, not types
			// derived from it.
			if (validationContext.ObjectType == typeof(Liquidations.ReceivedInvoiceLiquidation))
			{
				return ValidationResult.Success;
			}
			if (validationContext.ObjectInstance is not ILiquidation)
			{
				return ValidationResult.Success;
			}
			if (validationContext.Items.TryGetValue(nameof(ILiquidation.Date), out object? docDate) && docDate is DateTime documentDate)
			{
				// Times are compared too, so an earlier hour on the document's own day fails.
				if (newDate < documentDate)
				{
					return new ValidationResult(string.Format(SharedStrings.LiquidationDateMustBeBiggerThenDocumentDateValidationMessage, documentDate.ToShortDateString()), new[] { nameof(ILiquidation.Date) });
				}
			}
			return ValidationResult.Success;
		}
	}
}
