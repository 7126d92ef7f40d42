/*
 * Validation attribute that rejects a document whose due date falls on an earlier calendar day
 * than its document date. Objects that do not implement the liquidations interface pass unchecked.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.DataModels
{
    public class DocumentWithLiquidationsDateDueValidation : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            // The decorated member's own value is ignored, and both dates are read from the owning
            // object instead.
            IDocumentWithLiquidations doc = validationContext.ObjectInstance as IDocumentWithLiquidations;
            if (doc == null)
            {
                return ValidationResult.Success;
            }

            DateTime date = doc.Date.NormalizeTimeZone();
            // Only calendar days are compared after normalization, so a document dated the 10th at
            // 15:00 and due the 10th at 09:00 still passes.
            if (doc.DateDue.NormalizeTimeZone().Date < date.Date)
            {
                return new ValidationResult(
                    SharedStrings.DueDateCannotBeNewerThanDate, new string[] { 
                        validationContext.MemberName });
            }

            return ValidationResult.Success;
        }
    }
}
