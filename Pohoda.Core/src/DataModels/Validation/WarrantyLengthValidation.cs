/*
 * Checks a warranty length on objects that implement IWarrantySupport; other objects pass. With
 * unit None or AccordingToPriceList, the length is cleared and passes. Any other unit requires a
 * length from 1 to MaxValue inclusive.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataModels.Validation
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]    public class WarrantyLengthValidation : ValidationAttribute
    {
        public int MaxValue { get; set; } = 999999999;

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var warrantySupport = validationContext.ObjectInstance as IWarrantySupport;

            if (warrantySupport == null)
                return ValidationResult.Success;

            if (warrantySupport.WarrantyUnit.In(new[] { WarrantyUnitEnum.None, WarrantyUnitEnum.AccordingToPriceList }))
            {
                // This validation also changes the object by clearing WarrantyLength.
                warrantySupport.WarrantyLength = null;
                return ValidationResult.Success;
            }

            // With the default MaxValue, null, 0 and 1000000000 fail, while 1 and 999999999 pass.
            if (warrantySupport.WarrantyLength == null ||
                warrantySupport.WarrantyLength < 1 ||
                warrantySupport.WarrantyLength > MaxValue)
            {
                return new ValidationResult(string.Format(SharedStrings.FieldRangeValidation, SharedStrings.WarrantyLength, 1, MaxValue), new[] { validationContext.MemberName });
            }

            return ValidationResult.Success;
        }
    }
}
