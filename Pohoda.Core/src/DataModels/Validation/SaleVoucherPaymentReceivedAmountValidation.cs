/*
 * Requires a whole-number ReceivedAmount on sale voucher payments whose general payment type code
 * is in TypesForTicket; payments of other types pass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.Constants;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using static Pohoda.Core.Extensions.PaymentTypeSupportExtensions;

namespace Pohoda.Core.DataModels.Validation
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SaleVoucherPaymentReceivedAmountValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var payment = validationContext.ObjectInstance as SaleVoucherPayment;
            if (payment == null)
            {
                // Used on any object other than SaleVoucherPayment, it throws instead of returning
                // a result.
                throw new ArgumentException($"SaleVoucherPayment object expected. Current object type: {validationContext.ObjectInstance.GetType().Name}");
            }

            // The % 1 operation keeps the fractional part: 12.50 leaves 0.50 and fails, while
            // 12.00 leaves 0 and passes.
            if (payment.GetPaymentType(null).GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForTicket) && payment.ReceivedAmount % 1 != 0)
            {
                return new ValidationResult(string.Format(SharedStrings.FieldNumberValidation, SharedStrings.ReceivedAmount), Enumerables.Create(validationContext.MemberName));
            }

            return ValidationResult.Success;
        }
    }
}
