/*
 * Validates the EET cash register ID on CompanyDeviceSettings only when EET is enabled and a
 * certificate alias is set. A null value, or one whose ToString is empty, gets the required-field
 * message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
    class EetCashRegisterIdValidation : ValidationAttribute
    {
        /// <summary>
        /// Allows 1 to 20 characters drawn from digits, letters, space and . , : ; / # - _;
        /// "POS-01" passes, while a 21-character ID or one containing "@" fails.
        /// </summary>
        private const string regex = "^[0-9a-zA-Z\\.,:;/#\\-_ ]{1,20}$";
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var model = (CompanyDeviceSettings)validationContext.ObjectInstance;

            if (!model.IsEetEnabled || model.EetCertificateAlias == null)
                return ValidationResult.Success;

            var memberNames = Enumerables.Create(validationContext.MemberName);

            if (string.IsNullOrEmpty(value?.ToString()))
                return new ValidationResult(string.Format(SharedStrings.FieldRequiredValidation, validationContext.DisplayName), memberNames);

            if (Regex.IsMatch(value.ToString(), regex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                return ValidationResult.Success;

            return new ValidationResult(SharedStrings.ValidationInvalidEetCashRegisterId, memberNames);
        }
    }
}
