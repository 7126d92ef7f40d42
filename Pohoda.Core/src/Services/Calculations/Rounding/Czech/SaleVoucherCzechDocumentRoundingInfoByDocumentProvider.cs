/*
 * Czech rounding provider for sale vouchers. Whether rounding is copied depends on the payment
 * type of each voucher's first payment rather than on a payment type of the document.
 */
using System.Linq;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class SaleVoucherCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<SaleVoucher, SaleVoucherItem>
    {
        protected override bool CanCopyRoundingAccordingToPaymentType(SaleVoucher newDocument,
            SaleVoucher originalDocument)
        {
            // Only the first payment of each voucher is compared. Any further payments do not
            // affect the result.
            var originalSaleVoucherPayment = originalDocument.SaleVoucherPayments.FirstOrDefault();
            var newSaleVoucherPayment = newDocument.SaleVoucherPayments.FirstOrDefault();
            // If either voucher has no payments, the method returns false and rounding is not
            // copied.
            if (originalSaleVoucherPayment is not null && newSaleVoucherPayment is not null)
            {
                var originalPaymentType = originalSaleVoucherPayment.GetPaymentType();
                var newPaymentType = newSaleVoucherPayment.GetPaymentType();
                var generalPaymentTypeService = Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>();
                return !generalPaymentTypeService.IsSwitchingCashAndNonCashPaymentType(newPaymentType.GeneralPaymentTypeCode,
                    originalPaymentType.GeneralPaymentTypeCode);
            }
            return false;
        }
    }
};
