/*
 * Checks a ReceivedOrder's end date against its DateFrom and its order Date, comparing calendar
 * days only; other objects and a null end date pass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
    public class OrderDateToValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Add cross-property validation. SO, I must cast the validationContext.ObjectInstance to the object. 
            if (!(validationContext.ObjectInstance is ReceivedOrder receivedOrderItem)) return ValidationResult.Success;

            // Convert the value to the correct System type
            var dateFrom = receivedOrderItem.DateFrom;
            var dateTo = value as DateTime?;
            var dateOrder = receivedOrderItem.Date;

            // The DateFrom check runs first, so that message wins when both rules are broken: with
            // Date on day 5, DateFrom on day 8 and DateTo on day 6, the result is
            // OrderDateToCannotBeBeforeDateFrom.
            if (dateFrom != null && dateTo != null && dateTo.Value.Date < dateFrom.Value.Date)
                return new ValidationResult(SharedStrings.OrderDateToCannotBeBeforeDateFrom, new[] { validationContext.MemberName });

            if (dateTo != null && dateTo.Value.Date < dateOrder.Date)
                return new ValidationResult(SharedStrings.OrderDateToCannotBeBeforeDate, new[] { validationContext.MemberName });

            return ValidationResult.Success;
        }
    }
}
