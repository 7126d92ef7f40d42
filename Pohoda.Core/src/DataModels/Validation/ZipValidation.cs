/*
 * Validates the ZIP of a BusinessPartner or DeliveryAddress only when the ZIP is not empty and the
 * trimmed Country is CZ or SK; every other object or case passes.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
    public class ZipValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            switch (validationContext.ObjectInstance)
            {
                // Each type has two patterns: the first breaks out to Success, and the second
                // sends the ZIP to NumberValidation. Country is trimmed before comparison, so " CZ
                // " matches.
                case BusinessPartner businessPartner when string.IsNullOrEmpty(businessPartner.ZIP) || !businessPartner.Country.Trim().In(new[] { "CZ", "SK" }):
                    break;
                case BusinessPartner businessPartner when !string.IsNullOrEmpty(businessPartner.ZIP) && businessPartner.Country.Trim().In(new[] { "CZ", "SK" }):
                    return NumberValidation(businessPartner.ZIP, validationContext);
                case DeliveryAddress deliveryAddress when string.IsNullOrEmpty(deliveryAddress.ZIP) || !deliveryAddress.Country.Trim().In(new[] { "CZ", "SK" }):
                    break;
                case DeliveryAddress deliveryAddress when !string.IsNullOrEmpty(deliveryAddress.ZIP) && deliveryAddress.Country.Trim().In(new[] { "CZ", "SK" }):
                    return NumberValidation(deliveryAddress.ZIP, validationContext);
            }

            return ValidationResult.Success;
        }

        private ValidationResult NumberValidation(string zip, ValidationContext validationContext)
        {
            // Accepts five digits with one optional space after the third, so 11000 and 110 00
            // pass, while 1100 0 and values with leading or trailing spaces fail.
            if (!Regex.IsMatch(zip, @"^\d{3} ?\d{2}$"))
            {
                return new ValidationResult(
                    SharedStrings.ValidationInvalidZip,
                    new[] { validationContext.MemberName });
            }

            return ValidationResult.Success;
        }
    }
}
