/*
 * Rejects a document whose order date falls after the document date; documents without
 * IOrderDateOrderNumberSupport, or with no order date, pass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	public class DocumentOrderDateValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (validationContext.ObjectInstance is not IOrderDateOrderNumberSupport document)
			{
				return ValidationResult.Success;
			}

			// The instance must also implement IDocument, otherwise this cast throws
			// InvalidCastException.
			return GetValidationResult(validationContext, document, ((IDocument)validationContext.ObjectInstance).Date);
		}

		[SuppressMessage("Style", "IDE0022:Zjednodušit člena použitím výrazu", Justification = "Silně čitelnost kódu")]
		private ValidationResult GetValidationResult(ValidationContext validationContext, IOrderDateOrderNumberSupport document, DateTime date)
		{
			DateTime? dateOrder = document.DateOrder;
			if (dateOrder.HasValue == false)
			{
				return ValidationResult.Success;
			}

			// Only the order date is cut to its date part, so an order on the document's day
			// passes and one on the following day fails.
			if (dateOrder.Value.Date > date)
			{
				return new ValidationResult(SharedStrings.DocumentOrderDateCannotBeNewerThanDate, Enumerables.Create(validationContext.MemberName));
			}
			return ValidationResult.Success;
		}
	}
}
