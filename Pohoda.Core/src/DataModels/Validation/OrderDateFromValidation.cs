using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.DataModels.Validation
{
    /// <summary>
    /// On a received order, the start date may not come before the order date. An empty start date
    /// always passes.
    /// </summary>
    public class OrderDateFromValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Add cross-property validation. SO, I must cast the validationContext.ObjectInstance to the object. 
            if (!(validationContext.ObjectInstance is ReceivedOrder receivedOrderItem)) return ValidationResult.Success;

            // Convert the value to the correct System type
            var dateFrom = value as DateTime?;
            var dateOrder = receivedOrderItem.Date;

            // A null start date means no start was set, so there is nothing to compare.
            if (dateFrom == null) return ValidationResult.Success;
            // Times are stripped so that a start later on the same day as the order still passes.
            if (dateFrom.Value.Date < dateOrder.Date)
                return new ValidationResult(SharedStrings.OrderDateFromCannotBeBeforeDate, new[] { validationContext.MemberName });

            return ValidationResult.Success;
        }
    }
}
