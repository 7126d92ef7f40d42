/*
 * Backs the item list of a sale voucher document. When items change, the header is told to
 * re-check whether the voucher type can still be edited. Tapping an item can open a choice dialog
 * that links to the item detail, the received order it came from, the voucher it refunds, or the
 * voucher that refunds it. When there are no such links, the tap goes straight to the item detail.
 * After loading, the rows of a refunding voucher are stamped with the refund type of the voucher
 * they refund.
 */
using ChoiceDialogService = Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherItemListChildViewModel : DocumentItemListChildViewModelBase<DataModels.Documents.SaleVoucher, SaleVoucherItem, SaleVoucherViewModel, SaleVoucherNumericalSerie, DataFactory.SaleVoucherFactory, SaleVoucherItemViewModel>
    {
        #region Fields

        private SaleVoucherItemRepository saleVoucherItemRepository;

        #endregion

        #region Properties

        /// <summary>
        /// Resolved from the MvvmCross IoC container on first access and cached in the field, so
        /// later calls reuse the same instance.
        /// </summary>
        private SaleVoucherItemRepository SaleVoucherItemRepository => saleVoucherItemRepository ?? (saleVoucherItemRepository = Mvx.IoCProvider.Resolve<SaleVoucherItemRepository>());

        #endregion

        #region Methods

        protected override void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            base.OnItemsChanged(sender, notifyCollectionChangedEventArgs);
            // Raised after the base handling, because whether the voucher type is editable depends
            // on the current items.
            Parent.HeaderViewModel.RaisePropertyChanged(nameof(SaleVoucherHeaderChildViewModel.IsSaleVoucherTypeEditable));
        }

        protected override async Task ItemSelectedAction(DocumentItemGridRowViewModel<SaleVoucherItem> item)
        {
            var values = new List<ChoiceDialogItem<ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>>();

            // The dialog is built only outside edit mode and only when the item or voucher has a
            // linked document; every other tap goes straight to the detail in the else branch.
            if (!Parent.IsInEditMode && (item.Data.HasReceivedOrder || item.Data.HasRefundedDocument || Parent.Data.RefundDocumentType.IsSaleVoucherRefunded()))
            {
                // The detail option is added first, so it is always the first entry in the dialog.
                values.Add(ChoiceDialogItem.Create<ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.InvoiceToItemDetail, ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowItemDetail, async () => await NavigateToItemDetailAsync(item)));

                if (item.Data.HasReceivedOrder)
                {
                    values.Add(ChoiceDialogItem.Create<ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.InvoiceToReceivedOrder, ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder, async () => await ShowReceivedOrder(item.Data)));
                }

                if (item.Data.HasRefundedDocument)
                {
                    // Looks up the item this one refunds, by RefundedDocumentItemGuid.
                    var saleVoucherItem = SaleVoucherItemRepository.GetEntity(item.Data.RefundedDocumentItemGuid.Value);
                    if (saleVoucherItem is null)
                    {
                        // If the refunded item is not found, the method ends with no dialog and no
                        // navigation, and any options already collected are dropped.
                        return;
                    }

                    var refundDocumentType = await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetRefundedSaleVoucherRefundType(saleVoucherItem.Guid);

                    // The refund type of the refunded voucher picks the label; any other enum
                    // value adds no option.
                    switch (refundDocumentType)
                    {
                        case RefundDocumentTypeEnum.PartiallyRefundedDocument:
                            values.Add(ChoiceDialogItem.Create<ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.SaleVoucherPartiallyRefundedDocument, ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowSaleVoucherPartiallyRefundedDocument, async () => await ShowSaleVoucher(saleVoucherItem)));
                            break;

                        case RefundDocumentTypeEnum.RefundedDocument:
                            values.Add(ChoiceDialogItem.Create<ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.SaleVoucherRefundedDocument, ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowSaleVoucherRefundedDocument, async () => await ShowSaleVoucher(saleVoucherItem)));
                            break;
                    }
                }

                if (Parent.Data.RefundDocumentType.IsSaleVoucherRefunded())
                {
                    // Finds the item whose RefundedDocumentItemGuid points back to this item, that
                    // is, the item that refunds it.
                    var saleVoucherItem = SaleVoucherItemRepository.GetEntity(saleVoucherItem => saleVoucherItem.RefundedDocumentItemGuid == item.Data.Guid);

                    if (saleVoucherItem is null)
                    {
                        // With no refunding item, it navigates directly to the detail and skips
                        // the dialog, even if a received order option was already added.
                        await NavigateToItemDetailAsync(item);
                        return;
                    }
                    else
                    {
                        values.Add(ChoiceDialogItem.Create<ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.SaleVoucherRefundingDocument, ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowSaleVoucherRefundingDocumentWithBinding, async () => await ShowSaleVoucher(saleVoucherItem)));
                    }
                }

                var choiceArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, values, true);
                await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceArgs);
            }
            else
            {
                await NavigateToItemDetailAsync(item);
            }
        }

        private async Task ShowReceivedOrder(SaleVoucherItem saleVoucherItem)
        {
            // An item without a linked received order item ends here silently, with no message.
            if (!saleVoucherItem.ReceivedOrderItemGuid.HasValue)
            {
                return;
            }

            var receivedOrderItem = await Mvx.IoCProvider.Resolve<ReceivedOrderItemService>().GetEntityAsync(saleVoucherItem.ReceivedOrderItemGuid.Value);

            if (receivedOrderItem == null)
            {
                // The order item is gone, so the user is told the document does not exist instead
                // of being navigated.
                await Mvx.IoCProvider.Resolve<ReceivedOrderViewModelService>().ShowMessageThatDocumentNotExist();
                return;
            }

            // Checks the master order document; a false result stops the navigation.
            if (!await Mvx.IoCProvider.Resolve<ReceivedOrderViewModelService>().CheckIfDocumentExistAndUserHasAccess(receivedOrderItem.MasterGuid))
            {
                return;
            }

            // Opens the whole received order by its MasterGuid, not the single item.
            await NavigateToAsync<ReceivedOrderViewModel>(new NavigationParentItemDetail { Guid = receivedOrderItem.MasterGuid });
        }

        private async Task ShowSaleVoucher(IDocumentItem refundDocumentItem)
        {
            // A null item leads to the not-exist message rather than an exception.
            if (refundDocumentItem == null)
            {
                await Parent.SaleVoucherViewModelService.ShowMessageThatDocumentNotExist();
                return;
            }

            if (!await Parent.SaleVoucherViewModelService.CheckIfDocumentExistAndUserHasAccess(refundDocumentItem.MasterGuid))
            {
                return;
            }

            // Opens the voucher that owns the item through its MasterGuid.
            await NavigateToAsync<SaleVoucherViewModel>(new NavigationParentItemDetail { Guid = refundDocumentItem.MasterGuid });
        }

        public override async Task LoadAdditionalData()
        {
            await base.LoadAdditionalData();

            // The double negation means Items is non-null and has at least one row, so the checks
            // below run only for a non-empty refunding document.
            if (Parent.Data.RefundDocumentType == RefundDocumentTypeEnum.RefundingDocument && !(Items?.Any() != true))
            {
                // Only the first row that has a refunded item guid is used. For example, with rows
                // A (no guid), B (guid X) and C (guid Y), X is chosen.
                var refundedSaleVoucherItemGuid = Items.FirstOrDefault(i => i.Data.RefundedDocumentItemGuid.HasValue)?.Data.RefundedDocumentItemGuid;

                if (refundedSaleVoucherItemGuid.HasValue)
                {
                    var refundDocumentType = await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetRefundedSaleVoucherRefundType(refundedSaleVoucherItemGuid.Value);
                    // Every row gets the same refund type, including rows without a refunded item
                    // guid, such as row A in the example above.
                    Items.ForEach(i => i.RefundedDocumentRefundType = refundDocumentType);
                }
            }
        }
        #endregion
    }
}
