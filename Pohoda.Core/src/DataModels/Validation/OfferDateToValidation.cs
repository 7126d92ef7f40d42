using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.DataModels.Validation
{
    /// <summary>
    /// Rejects an offer whose end date falls before the offer's own date. Only calendar days are
    /// compared, so any time of day is ignored.
    /// </summary>
    public class OfferDateToValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Add cross-property validation. SO, I must cast the validationContext.ObjectInstance to the object. 
            if (!(validationContext.ObjectInstance is IssuedOffer issuedOfferItem)) return ValidationResult.Success;

            // Convert the value to the correct System type
            var dateTo = value as DateTime?;
            var dateFrom = issuedOfferItem.Date;

            // A null end date is accepted, because an open-ended offer has no limit to check.
            if (dateTo != null && dateTo.Value.Date < dateFrom.Date)
                return new ValidationResult(SharedStrings.OfferDateToCannotBeBeforeDate, new[] { validationContext.MemberName });

            return ValidationResult.Success;
        }
    }
}
