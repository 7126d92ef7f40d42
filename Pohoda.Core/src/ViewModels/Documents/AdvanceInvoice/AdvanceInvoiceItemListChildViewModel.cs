/*
 * Item list for an advance invoice that also shows the rest left to pay in foreign currency. After
 * the base list loads, each item is flagged with whether the document relates to an invoice, and
 * the liquidation sums for the document are fetched. The rest to pay is the foreign-currency total
 * minus the liquidated foreign amount. Parent messages raise the title again when the parent
 * object or the currency symbol changes, and the amount when the grid price changes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceItemListChildViewModel : DocumentItemListChildViewModelBase<DataModels.Documents.AdvanceInvoice,
        AdvanceInvoiceItem, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie, AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {
        /// <summary>
        /// Cached liquidation sums; assigning them through the property refreshes the derived
        /// rest-to-pay amount.
        /// </summary>
        private DocumentLiquidationSums documentLiquidationSums;

        /// <summary>
        /// The rest to pay is shown only while the items header is expanded.
        /// </summary>
        public override bool IsDocumentRestToPayVisible => IsDocumentItemsHeaderExpanded;

        public override bool IsDocumentItemsHeaderExpandable => true;

        /// <summary>
        /// The title appends the currency symbol to the shared label, so it needs Parent.Data to be
        /// set.
        /// </summary>
        public string DocumentRestToPayTitle => SharedStrings.DocRestToPay + Parent.Data.CurrencySymbol;

        public DocumentLiquidationSums DocumentLiquidationSums
        {
            get => documentLiquidationSums;
            set
            {
                // Assigning the value already held raises no notification.
                if (documentLiquidationSums == value) return;
                documentLiquidationSums = value;
                RaisePropertyChanged(nameof(DocumentRestToPayInForeignCurrency));
            }
        }
        public decimal DocumentRestToPayInForeignCurrency
        {
            get
            {
                // Returns zero until both the document and the sums are loaded; for example, a
                // total of 1000 with 400 liquidated gives 600.
                if (Parent.Data != null && DocumentLiquidationSums != null)
                    return Parent.Data.TotalPriceInForeignCurrency - DocumentLiquidationSums.LiquidatedAmountInForeignCurrency;
                return decimal.Zero;
            }
        }

        protected override async Task LoadListAsync(CancellationToken token)
        {
            await base.LoadListAsync(token);
            // The null-conditional chain skips the flagging when the parent, its data or its items
            // are missing.
            Parent?.Data?.Items?.ForEach(item => item.SetHasInvoice(Parent.Data.HasRelationToInvoice));
            // Sums are fetched after the base load with the same token, and setting the property
            // raises the amount change.
            DocumentLiquidationSums = await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<AdvanceInvoiceLiquidation>>().GetDocumentLiquidationSumsAsync(Parent.Data.Guid, token);
        }

        protected override async Task<List<DataModels.Documents.IssuedInvoice>> GetRelatedInvoicesAsync(Guid itemGuid)
        {
            // Issued invoices are looked up by the advance invoice's Guid, not by the item's.
            return await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetInvoicesWithRelationToAdvanceInvoiceAsync(Parent.Data.Guid);
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            RaisePropertyChanged(nameof(DocumentRestToPayTitle));
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            base.HandleDataChange(message);
            // Beyond the base handling, only these two property names trigger extra refreshes.
            if (message.Property.Equals(nameof(Parent.Data.CurrencySymbol)))
                RaisePropertyChanged(nameof(DocumentRestToPayTitle));
            if (message.Property.Equals(nameof(Parent.Data.GridPrice)))
                RaisePropertyChanged(nameof(DocumentRestToPayInForeignCurrency));
        }
    }
}
