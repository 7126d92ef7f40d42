/*
 * Narrows the Slovak rounding rules for sale vouchers. 5-cent rounding needs the plain sale
 * voucher type and, for the automatic choice, a cash payment among the voucher's payments. The
 * offered lists are fixed regardless of licence variant.
 */
using System.Collections.Generic;
using Velsara.Calculations.Rounding.Enums;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class SaleVoucherSlovakDocumentRoundingInfoByDocumentProvider : SlovakDocumentRoundingInfoByDocumentProviderBase<SaleVoucher, SaleVoucherItem>
    {
        protected override bool CanSetMath5CentRounding(SaleVoucher document)
        {
            return base.CanSetMath5CentRounding(document) && CanSetMath5CentRoundingAccordingToSaleVoucherType(document);
        }

        private bool CanSetMath5CentRoundingAccordingToSaleVoucherType(SaleVoucher document)
        {
            // A null document passes this test, but the base currency check already rejects null.
            return document == null || document.SaleVoucherType == SaleVoucherType.SaleVoucher;
        }

        protected override bool CanSetMath5CentRoundingAccordingToPaymentType(SaleVoucher document)
        {
            // Cash is decided here by the payment collection extension, not by the base class's
            // session lookup of PaymentTypeGuid.
            return document.SaleVoucherPayments.IsAnySaleVoucherPaymentCashPaymentType();
        }

        protected override List<SupportedVatRoundingTypeEnum> GetAllowedVatRoundingList()
        {
            return new List<SupportedVatRoundingTypeEnum> { SupportedVatRoundingTypeEnum.None };
        }

        protected override List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(SaleVoucher newDocument)
        {
            // newDocument is ignored, so both types are offered whatever the payment type.
            return new List<SupportedDocumentRoundingTypeEnum>
            {
                SupportedDocumentRoundingTypeEnum.None,
                SupportedDocumentRoundingTypeEnum.Math5Cent
            };
        }
    }
}
