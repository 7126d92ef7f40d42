/*
 * Requires an EET registration start date on CompanyDeviceSettings whenever EET is enabled,
 * regardless of the certificate alias. Any value that is not a DateTime, including null, fails
 * with the required-field message; any DateTime passes with no range check.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
    public class EetRegistrationStartDateValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var model = (CompanyDeviceSettings)validationContext.ObjectInstance;

            if (!model.IsEetEnabled)
                return ValidationResult.Success;

            if (!(value is DateTime dateTimeValue))
                return new ValidationResult(
                    string.Format(SharedStrings.FieldRequiredValidation, validationContext.DisplayName),
                    Enumerables.Create(validationContext.MemberName));

            return ValidationResult.Success;
        }
    }
}
