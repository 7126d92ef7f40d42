/*
 * Drives the received-invoice item list and its expandable summary, which adds foreign-currency
 * rows for the advance deduction and the remaining amount to pay. After the base list loads, the
 * invoice's liquidation sums are fetched from the liquidation service and cached. The rest-to-pay
 * value is then computed from those sums and the parent's totals. Messages about the parent object
 * or its properties re-raise change notifications so the titles and amounts refresh.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceItemListChildViewModel : DocumentItemListChildViewModelBase<
        DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceViewModel,
        ReceivedInvoiceNumericalSerie, ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel
    >
    {
        /// <summary>
        /// Holds the cached totals of payments matched to this invoice. It stays null until
        /// LoadListAsync has fetched them.
        /// </summary>
        private DocumentLiquidationSums documentLiquidationSums;
        public override bool IsSellingPriceVisible => false;
        /// <summary>
        /// Shown only while the header is expanded and the parent reports an advance deduction in
        /// foreign currency; null parent data hides it.
        /// </summary>
        public override bool IsAdvanceInvoiceDeductionVisible => 
            IsDocumentItemsHeaderExpanded && (Parent.Data?.HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency ?? false);
        public string AdvanceInvoiceDeductionTitle => $"{SharedStrings.DocAdvanceDeduction}{Parent.Data.CurrencySymbol}";
        public string DocumentRestToPayTitle => $"{SharedStrings.DocRestToPay}{Parent.Data.CurrencySymbol}";

        public override bool IsDocumentItemsHeaderExpandable => true;
        public override bool IsDocumentRestToPayVisible => IsDocumentItemsHeaderExpanded;

        public DocumentLiquidationSums DocumentLiquidationSums
        {
            get => documentLiquidationSums;
            set
            {
                // A reference-equality match skips the notification when the same object is
                // assigned again.
                if (documentLiquidationSums == value)
                {
                    return;
                }

                documentLiquidationSums = value;
                RaisePropertyChanged(nameof(DocumentRestToPayInForeignCurrency));
            }
        }

        /// <summary>
        /// Example: a total of 1,000, an advance deduction value of 0 and 400 already liquidated
        /// give 600. The result is 0 while parent data or the sums are missing.
        /// </summary>
        public decimal DocumentRestToPayInForeignCurrency =>
            Parent.Data != null && DocumentLiquidationSums != null ?
                Parent.Data.TotalPriceInForeignCurrency + Parent.Data.AdvanceInvoiceDeductionInForeignCurrency - DocumentLiquidationSums.LiquidatedAmountInForeignCurrency
                : 0;

        protected override async Task LoadListAsync(CancellationToken token)
        {
            await base.LoadListAsync(token);
            // The service is resolved from the IoC container on each load and queried by the
            // invoice Guid with the same token. The setter then notifies the rest-to-pay amount.
            DocumentLiquidationSums =
                await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<DataModels.Liquidations.ReceivedInvoiceLiquidation>>()
                    .GetDocumentLiquidationSumsAsync(Parent.Data.Guid, token);
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            // A new parent object can bring a different currency symbol or deduction state, so the
            // titles and deduction visibility are refreshed.
            RaisePropertyChanged(nameof(DocumentRestToPayTitle));
            RaisePropertyChanged(nameof(IsAdvanceInvoiceDeductionVisible));
            RaisePropertyChanged(nameof(AdvanceInvoiceDeductionTitle));
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            base.HandleDataChange(message);
            // A currency symbol change renames both titles that end with the symbol.
            if (message.Property.Equals(nameof(DataModels.Documents.ReceivedInvoice.CurrencySymbol)))
            {
                RaisePropertyChanged(nameof(DocumentRestToPayTitle));
                RaisePropertyChanged(nameof(AdvanceInvoiceDeductionTitle));
            }

            // A grid price change can alter the parent total, so the remaining amount is
            // re-raised. The property name is compared against the DocumentItem member name.
            if (message.Property.Equals(nameof(DataModels.DocumentItem.GridPrice)))
            {
                RaisePropertyChanged(nameof(DocumentRestToPayInForeignCurrency));
            }
        }
    }
}
