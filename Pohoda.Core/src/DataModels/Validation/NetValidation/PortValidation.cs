/*
 * Attribute that accepts only a boxed int that NetValidationUtils.IsPort accepts. Every other
 * value fails with WrongPortFormat on the validated member.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Util;
using Velsara.Common.Extensions;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;

namespace Pohoda.Core.DataModels.Validation.NetValidation
{
    public class PortValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            int numberValue;
            // Only an exact int matches, so null (including an empty nullable int), long values
            // and numeric strings all fail instead of being skipped.
            if (value is int)
            {
                numberValue = (int)value;
            }  
            else
            {
                return new ValidationResult(SharedStrings.WrongPortFormat, Enumerables.Create(validationContext.MemberName));
            }

            if (!Velsara.Common.Services.NetValidationUtils.IsPort(numberValue))
            {
                return new ValidationResult(SharedStrings.WrongPortFormat, Enumerables.Create(validationContext.MemberName));
            }

            return ValidationResult.Success;
        }
    }
}
