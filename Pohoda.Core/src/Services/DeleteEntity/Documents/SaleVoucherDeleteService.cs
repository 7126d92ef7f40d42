/*
 * Adds sale voucher rules to document deletion. It requires the base checks, no serial-numbered
 * item already refunded by another voucher, and a terminal status check for online numerical
 * series, tried in that order and stopping at the first refusal. Vouchers linked to received
 * orders, refunded items or a refund state are deleted through the view model service after the
 * detail view is closed, and others use the base deletion.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class SaleVoucherDeleteService : DocumentDeleteService<SaleVoucher, DataModels.DocumentItems.SaleVoucherItem>
    {
        private SaleVoucherViewModelService saleVoucherViewModelService;

        public SaleVoucherViewModelService SaleVoucherViewModelService
        {
            get
            {
                // Resolved on first access and reused by this instance afterwards.
                return this.saleVoucherViewModelService ?? (this.saleVoucherViewModelService = Mvx.IoCProvider.Resolve<SaleVoucherViewModelService>());
            }
        }

        protected override string DeletedEntityTitle => SharedStrings.SaleVoucherTextDelete;

        protected override string DialogDeleteText
        {
            get
            {
                // Refunded and partially refunded vouchers get their own confirmation text naming
                // the document number.
                if (this.Entity.RefundDocumentType.In(RefundDocumentTypeEnum.PartiallyRefundedDocument, RefundDocumentTypeEnum.RefundedDocument))
                {
                    return string.Format(SharedStrings.RefundedSaleVoucherDialogDeleteText, this.Entity.DocumentNumber);
                }

                return base.DialogDeleteText;
            }
        }

        protected override async Task<bool> CanDeleteEntity()
        {
            var canDelete = await base.CanDeleteEntity();

            if (canDelete)
            {
                canDelete = await CanDeleteSaleVoucherWithRefundedDocumentItem(this.Entity);
            }

            if (canDelete)
            {
                canDelete = await SaleVoucherViewModelService.CheckTerminalStatusByApiIfOnlineNumericalSeries(this.Entity, DataModels.Enums.ItemActionEnum.DELETE);
            }

            return canDelete;
        }

        protected override async Task DeleteEntity()
        {
            // These lazy queries are enumerated only by the Any calls below, each stopping at the
            // first matching item.
            var linkedDocumentIds = this.Entity.Items.Where(x => x.ReceivedOrderItemGuid != null);
            var refundedDocumentIds = this.Entity.Items.Where(x => x.RefundedDocumentItemGuid != null);

            if (linkedDocumentIds.Any() || refundedDocumentIds.Any() ||
                this.Entity.RefundDocumentType.In(RefundDocumentTypeEnum.PartiallyRefundedDocument, RefundDocumentTypeEnum.RefundedDocument))
            {
                CloseDetailViewModelIfAvailable();

                await SaleVoucherViewModelService.DeleteSaleVoucherWithRelationToDocumentsAsync(Entity);
            }
            else
            {
                await base.DeleteEntity();
            }
        }

        public static async Task<bool> CanDeleteSaleVoucherWithRefundedDocumentItem(SaleVoucher saleVoucher)
        {
            // Vouchers whose refund type is not a refunded one pass at once, with no lookup.
            if (!saleVoucher.RefundDocumentType.IsSaleVoucherRefunded())
            {
                return true;
            }

            // Only serial-numbered items are checked; if the service returns any refunding item
            // ids for them, the user is told and deletion is refused, and an empty list still goes
            // to the service.
            var guidsToCheck = saleVoucher.Items.Where(i => i.ItemTemplateRegistrationNumberType == DataModels.Enums.RegistrationNumberType.SerialNumber)
                .Select(i => i.Guid)
                .ToList();

            var refundingSaleVoucherItemIds = await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetRefundingSaleVoucherItemIds(guidsToCheck);
            if (refundingSaleVoucherItemIds.Any())
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(SharedStrings.DialogDeleteTextForRefundedSaleVoucherWhichHasRefundedDocumentItemWithSerialNumber);
                return false;
            }

            return true;
        }
    }
}
