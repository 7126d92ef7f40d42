/*
 * Classifies payment types by their GeneralPaymentTypeCode, using the code lists in
 * GeneralPaymentTypeCodeEnum, and looks up a payment type by Guid in a list.
 */
namespace Pohoda.Core.DataModels.Extensions.GeneralLists
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.Constants;
    using Velsara.Common.Extensions;

    public static class PaymentTypeExtensions
    {
        #region Public methods

        public static bool IsCreditCardType(this PaymentType paymentType)
        {
            // The code is tested against the TypesWithCreditCardType list using the In extension.
            return paymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesWithCreditCardType);
        }

        public static bool IsCashOrForeignCurrency(this PaymentType paymentType)
        {
            // The code is tested against TypesForWithdrawalOrDeposit. Despite the method name, the
            // answer comes entirely from what that list contains.
            return paymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForWithdrawalOrDeposit);
        }

        public static bool IsCash(this PaymentType paymentType)
        {
            // Only the literal code "cash" qualifies here.
            return paymentType.GeneralPaymentTypeCode.In(new[] { "cash" });
        }

        public static PaymentType GetPaymentTypeByGuid(this List<PaymentType> paymentTypes, Guid? paymentTypeGuid)
        {
            // Returns the first match in list order, or the default value when no item has that
            // Guid.
            return paymentTypes.FirstOrDefault(pt => pt.Guid == paymentTypeGuid);
        }
        #endregion
    }
}
