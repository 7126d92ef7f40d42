/*
 * Extends the issued-invoice item list with three things: a foreign-currency advance-deduction
 * line, the rest-to-pay amount, and a choice dialog for items linked to other documents. After the
 * base list loads, the liquidation sums are fetched, and assigning them through the base property
 * refreshes the rest-to-pay value. Whenever items change or the list is replaced, any item tied to
 * a received order makes the parent document require online saving. Changes to the parent object
 * or its currency symbol re-raise the deduction title and visibility so bound views update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceItemListChildViewModel : IssuedInvoiceItemListChildViewModelBase<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceViewModel,
        DataModels.NumericalSeries.IssuedInvoiceNumericalSerie, DataFactory.IssuedInvoiceFactory, IssuedInvoiceItemViewModel, IssuedInvoiceLiquidation>
    {
        /// <summary>
        /// Shown only while the header is expanded and the parent data reports a deduction; while
        /// Parent.Data is null the ?. chain yields null, which is not equal to true, so the result
        /// is false.
        /// </summary>
        public override bool IsAdvanceInvoiceDeductionVisible => this.IsDocumentItemsHeaderExpanded &&
                                                                 this.Parent.Data?.HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency == true;

        /// <summary>
        /// Joins the localized label with the document's currency symbol; it is re-raised on parent
        /// object changes and on CurrencySymbol changes.
        /// </summary>
        public string AdvanceInvoiceDeductionTitle
            => SharedStrings.DocAdvanceDeduction + Parent.Data.CurrencySymbol;

        public override decimal DocumentRestToPayInForeignCurrency
        {
            get
            {
                if (Parent.Data != null && DocumentLiquidationSums != null)
                {
                    // The deduction is added as stored, so its sign decides whether it lowers the
                    // total, e.g. total 1000, deduction -200 and liquidated 300 give 1000 - 200 -
                    // 300 = 500.
                    return Parent.Data.TotalPriceInForeignCurrency + Parent.Data.AdvanceInvoiceDeductionInForeignCurrency -
                           DocumentLiquidationSums.LiquidatedAmountInForeignCurrency;
                }

                // Stays zero until both the parent data and the liquidation sums are present, for
                // example before LoadListAsync has finished.
                return decimal.Zero;
            }
        }

        protected override async Task LoadListAsync(CancellationToken token)
        {
            await base.LoadListAsync(token);
            // Runs after the base load, so Parent.Data must already be set; assigning the sums
            // through the base setter raises the rest-to-pay change for bindings.
            DocumentLiquidationSums = await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<IssuedInvoiceLiquidation>>()
                .GetDocumentLiquidationSumsAsync(Parent.Data.Guid, token);
        }

        protected override void AfterItemChanged(CancellationToken token)
        {
            base.AfterItemChanged(token);
            // Checks every item of the parent's item view model, not only the one that changed, so
            // a single order-linked item anywhere still forces online saving.
            ForceOnlineSavingWhenHasRelationToReceivedOrder(Parent.ItemsViewModel.Items.Select(x => x.Data));
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            // Visibility and title both read Parent.Data, so a new parent object needs both
            // refreshed.
            this.RaisePropertyChanged(() => this.IsAdvanceInvoiceDeductionVisible);
            this.RaisePropertyChanged(() => this.AdvanceInvoiceDeductionTitle);
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            base.HandleDataChange(message);
            if (message.Property.Equals(nameof(DataModels.Documents.IssuedInvoice.CurrencySymbol)))
            {
                this.RaisePropertyChanged(() => AdvanceInvoiceDeductionTitle);
            }
        }

        public override void ChangeDocumentItems(List<IssuedInvoiceItem> items)
        {
            base.ChangeDocumentItems(items);
            // The replacement list itself is checked, so items brought in with a received-order
            // link force online saving straight away.
            this.ForceOnlineSavingWhenHasRelationToReceivedOrder(items);
        }

        private void ForceOnlineSavingWhenHasRelationToReceivedOrder(IEnumerable<IssuedInvoiceItem> items)
        {
            // An empty list or one with no order-linked item leaves the saving mode untouched.
            if (items.Where(x => x.HasReceivedOrder).Any())
            {
                Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
            }
        }

        protected override async Task ItemSelectedAction(DocumentItemGridRowViewModel<IssuedInvoiceItem> item)
        {
            List<ChoiceDialogItem<ItemDetailChoiceEnum>> actions = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

            // In edit mode the tap always opens item detail directly, without a dialog.
            if (!this.Parent.IsInEditMode)
            {
                // The dialog appears only for items linked to a received order, an issue slip or,
                // when the feature is supported, an advance invoice; other items fall through to
                // plain item detail.
                if (item.Data.HasReceivedOrder || item.Data.HasIssueSlip ||
                    (AppFeatureDetection.IsAdvanceInvoiceSupported &&
                    item.Data.HasAdvanceInvoice))
                {
                    // Item detail is added first in every dialog, so it stays reachable next to
                    // the linked-document options.
                    actions.Add(ChoiceDialogItem.Create(SharedStrings.InvoiceToItemDetail, ItemDetailChoiceEnum.ShowItemDetail,
                        async () => await NavigateToItemDetailAsync(item)));

                    if (item.Data.HasReceivedOrder)
                    {
                        actions.Add(ChoiceDialogItem.Create(SharedStrings.InvoiceToReceivedOrder, ItemDetailChoiceEnum.ShowReceivedOrder,
                            async () => await this.ShowReceivedOrder(item.Data)));
                    }

                    if (item.Data.HasAdvanceInvoice)
                    {
                        actions.Add(ChoiceDialogItem.Create(SharedStrings.InvoiceToAdvanceInvoice, ItemDetailChoiceEnum.ShowAdvanceInvoice,
                            async () => await this.ShowAdvanceInvoice(item.Data)));
                    }

                    if (item.Data.HasIssueSlip)
                    {
                        actions.Add(ChoiceDialogItem.Create(SharedStrings.IssueSlip, ItemDetailChoiceEnum.ShowIssueSlip,
                            async () => await this.ShowIssueSlip(item.Data)));
                    }

                    var choice = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, actions, true);
                    await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choice);

                    // Returning here stops the tap from also navigating to item detail after the
                    // dialog has run the chosen action.
                    return;
                }
            }

            await NavigateToItemDetailAsync(item);
        }
        
        private async Task ShowReceivedOrder(IssuedInvoiceItem issuedInvoiceItem)
        {
            // Without a received-order item guid the action does nothing and shows no message.
            if (issuedInvoiceItem.ReceivedOrderItemGuid.HasValue)
            {
                var receivedOrderItem =
                    await Mvx.IoCProvider.Resolve<ReceivedOrderItemService>().GetEntityAsync(issuedInvoiceItem
                        .ReceivedOrderItemGuid.Value);

                // The linked order item may no longer exist; a message is shown instead of
                // navigating.
                if (receivedOrderItem == null)
                {
                    await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().ShowMessageThatDocumentNotExist();
                    return;
                }

                // Navigates to the order document through the item's MasterGuid, not to the order
                // item itself.
                await this.NavigateToAsync<ReceivedOrderViewModel>(new NavigationParentItemDetail { Guid = receivedOrderItem.MasterGuid });
            }
        }

        private async Task ShowIssueSlip(IssuedInvoiceItem issuedInvoiceItem)
        {
            if (!issuedInvoiceItem.IssueSlipItemGuid.HasValue)
            {
                return;
            }

            var issueSlipItem =
                await Mvx.IoCProvider.Resolve<IssueSlipItemService>().GetEntityAsync(issuedInvoiceItem.IssueSlipItemGuid.Value);

            if (issueSlipItem == null)
            {
                await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().ShowMessageThatDocumentNotExist();
                return;
            }

            await this.NavigateToAsync<IssueSlipViewModel>(new NavigationParentItemDetail { Guid = issueSlipItem.MasterGuid });
        }

        /// <summary>
        /// Unlike the received-order and issue-slip paths, this uses the stored guid directly as
        /// the navigation target and checks existence and access through the advance-invoice
        /// service, returning silently when the check fails.
        /// </summary>
        public async Task ShowAdvanceInvoice(IssuedInvoiceItem issuedInvoiceItem)
        {
            if (!issuedInvoiceItem.AdvanceInvoiceGuid.HasValue)
            {
                return;
            }

            var existsAndIsAccessible = await Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>()
                .CheckIfDocumentExistAndUserHasAccess(issuedInvoiceItem.AdvanceInvoiceGuid.Value);

            if (!existsAndIsAccessible)
            {
                return;
            }

            await this.NavigateToAsync<AdvanceInvoiceViewModel>(new NavigationParentItemDetail { Guid = issuedInvoiceItem.AdvanceInvoiceGuid.Value });
        }
    }
}
