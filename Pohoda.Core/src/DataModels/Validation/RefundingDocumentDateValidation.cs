/*
 * Rejects a refunding sale voucher dated before the sale voucher it refunds. Only SaleVouchers
 * whose RefundDocumentType is Dpp are checked. The refunded item guid of the first item leads,
 * through SaleVoucherItemRepository, to that item's MasterGuid. SaleVoucherRepository then gives
 * the Date of that master voucher, and both dates are normalized before they are compared.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Constants.Enums;
using MvvmCross;

namespace Pohoda.Core.DataModels.Validation
{
    public class RefundingDocumentDateValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if(!(validationContext.ObjectInstance is SaleVoucher currentDocument))
            {
                return ValidationResult.Success;
            }

            if(currentDocument.RefundDocumentType != RefundDocumentTypeEnum.Dpp)
            {
                return ValidationResult.Success;
            }

            // Only the first item is used; an empty item list, or a first item without a refunded
            // item guid, passes.
            var refundedItemGuid = currentDocument.Items.Select(i => i.RefundedDocumentItemGuid).FirstOrDefault();
            if (refundedItemGuid == null)
            {
                return ValidationResult.Success;
            }

            // Both repositories are resolved from the MvvmCross IoC container on each validation
            // call.
            var saleVoucherItemRepository = Mvx.IoCProvider.Resolve<SaleVoucherItemRepository>();
            var masteredSaleVoucherGuid = saleVoucherItemRepository.GetQuery().Where(x => x.Guid == refundedItemGuid).Select(i => i.MasterGuid).FirstOrDefault();

            var masteredDocumentDate = Mvx.IoCProvider.Resolve<SaleVoucherRepository>().GetQuery().Where(x => x.Guid == masteredSaleVoucherGuid).Select(i => i.Date).FirstOrDefault();

            var currentDateHasTimeRemoved = currentDocument.Date.NormalizeTimeZone();
            var masteredDocumentDateHasTimeRemoved = masteredDocumentDate.NormalizeTimeZone();

            if (currentDateHasTimeRemoved < masteredDocumentDateHasTimeRemoved)
            {
                // The message shows the original voucher's date as day.month.year, and the error
                // is attached to the Date member.
                var errorMessage = string.Format(SharedStrings.RefundingSaleVoucherInvalidDate, masteredDocumentDateHasTimeRemoved.ToString("dd.MM.yyyy"));
                return new ValidationResult(errorMessage, new[] { nameof(SaleVoucher.Date) });
            }

            return ValidationResult.Success;
        }
    }
}
