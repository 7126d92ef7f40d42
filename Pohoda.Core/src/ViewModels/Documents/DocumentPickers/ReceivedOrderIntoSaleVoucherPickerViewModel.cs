/*
 * Picker that transfers received orders into a sale voucher. It supplies the voucher-specific
 * steps: adding the orders into the voucher concept through its own lazily resolved API client,
 * removing voucher items from unselected order items, and showing the storage-rights warning.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.DocumentPickers
{
    using SaleVoucher = Pohoda.Core.DataModels.Documents.SaleVoucher;
    public class ReceivedOrderIntoSaleVoucherPickerViewModel : ReceivedOrderPickerViewModelBase<SaleVoucher, SaleVoucherItem>
    {
        SaleVoucherApiClient saleVoucherApiClient;
        /// <summary>
        /// The `new` modifier hides the inherited member of the same name. Code in this class uses
        /// this client, resolved from the MvvmCross container on first access and then cached.
        /// Calls made through a base-typed reference still reach the base member.
        /// </summary>
        protected new SaleVoucherApiClient SaleVoucherApiClient => saleVoucherApiClient ?? (saleVoucherApiClient = Mvx.IoCProvider.Resolve<SaleVoucherApiClient>());

        protected override async Task<ApiResponse> AddDocumentsIntoDocumentConcept(SaleVoucher saleVoucher, IEnumerable<Guid> receivedOrderIds)
        {
            // `this.` selects the hiding property above, so the voucher call goes through the
            // client cached by this class.
            var result = await this.SaleVoucherApiClient.AddReceivedOrdersIntoSaleVoucherConcept(saleVoucher, receivedOrderIds);

            return result;
        }

        protected override void RemoveUnselectedDocumentItems(SaleVoucher saleVoucher, Guid documentItemId)
        {
            // Removes voucher items whose ReceivedOrderItemGuid equals the given order item id.
            // Items without that link are kept.
            saleVoucher.Items.RemoveAll(x => x.ReceivedOrderItemGuid.HasValue && x.ReceivedOrderItemGuid == documentItemId);
        }

        protected override async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(SaleVoucher targetDocument, string documentTransferAgendaTitle)
        {
            // Uses the DocumentTransferAgendaTitle property rather than the parameter, with a
            // service resolved per call.
            await Mvx.IoCProvider.Resolve<ReceivedOrderIntoSaleVoucherTransferViewModelService>().ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(targetDocument, DocumentTransferAgendaTitle);
        }
    }
}
