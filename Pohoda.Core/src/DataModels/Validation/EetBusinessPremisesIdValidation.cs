/*
 * Validates the EET business premises ID on CompanyDeviceSettings only when EET is enabled and a
 * certificate alias is set; then the value must be an int from 1 to 999999. Non-int values,
 * including null, get the required-field message, and ints out of range, such as 0 or 1000000, get
 * the invalid-ID message.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
    public class EetBusinessPremisesIdValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var model = (CompanyDeviceSettings)validationContext.ObjectInstance;

            if (!model.IsEetEnabled || model.EetCertificateAlias == null)
                return ValidationResult.Success;
            
            var memberNames = Enumerables.Create(validationContext.MemberName);
            if (!(value is int intValue))
                return new ValidationResult(
                    string.Format(SharedStrings.FieldRequiredValidation, validationContext.DisplayName), memberNames);

            if (intValue >= 1 && intValue <= 999999)
                return ValidationResult.Success;

            return new ValidationResult(SharedStrings.ValidationInvalidEetBusinessPremisesId, memberNames);
        }
    }
}
