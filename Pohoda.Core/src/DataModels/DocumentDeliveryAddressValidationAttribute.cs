/*
 * Runs the base object validation only when the DocumentAddress being validated has a delivery
 * address with a filled property; an empty delivery address, or any other instance type, counts as
 * success.
 */
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.DataTypes;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels
{
    public class DocumentDeliveryAddressValidationAttribute : ValidateObjectAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!(validationContext.ObjectInstance is DocumentAddress instance))
            {
                return ValidationResult.Success;
            }

            return instance.DeliveryAddress.IsAnyPropertyFilled() ? base.IsValid(value, validationContext) : ValidationResult.Success;
        }
    }
}
