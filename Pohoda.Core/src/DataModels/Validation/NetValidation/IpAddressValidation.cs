/*
 * Attribute that accepts null, empty strings and strings that NetValidationUtils.IsIpAddress
 * accepts. A value that is not a string, or a string it rejects, fails with WrongIpAddressFormat
 * on the validated member.
 */
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System.ComponentModel.DataAnnotations;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;

namespace Pohoda.Core.DataModels.Validation.NetValidation
{
    public class IpAddressValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            // A non-null value of any other type becomes null here and is reported as a format
            // error.
            var textValue = value as string;

            if (textValue == null)
            {
                return new ValidationResult(SharedStrings.WrongIpAddressFormat, Enumerables.Create(validationContext.MemberName));
            }

            // The format check is done by NetValidationUtils.IsIpAddress.
            if (!textValue.IsNullOrEmpty() && !Velsara.Common.Services.NetValidationUtils.IsIpAddress(textValue))
            {
                return new ValidationResult(SharedStrings.WrongIpAddressFormat, Enumerables.Create(validationContext.MemberName));
            }

            return ValidationResult.Success;
        }
    }
}
