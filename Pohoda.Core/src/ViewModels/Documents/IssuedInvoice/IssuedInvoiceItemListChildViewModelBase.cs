/*
 * Generic base for issued-invoice item lists that holds the liquidation sums and the rest-to-pay
 * title and visibility. Derived classes compute the rest-to-pay amount. The base raises its change
 * when the sums are replaced or an item's grid price changes. The title is raised when the parent
 * object or its currency symbol changes.
 */
using System;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public abstract class IssuedInvoiceItemListChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation>
        : DocumentItemListChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : DataModels.Documents.IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        /// <summary>
        /// Null until a derived class loads the sums, and derived rest-to-pay getters treat null as
        /// zero.
        /// </summary>
        private DocumentLiquidationSums documentLiquidationSums;

        public DocumentLiquidationSums DocumentLiquidationSums
        {
            get => documentLiquidationSums;

            set
            {
                // Assigning the same value again raises no notification.
                if (documentLiquidationSums == value)
                {
                    return;
                }

                documentLiquidationSums = value;
                // Only the rest-to-pay amount depends on the sums here, so only it is re-raised.
                this.RaisePropertyChanged(() => DocumentRestToPayInForeignCurrency);
            }
        }

        public override bool IsDocumentItemsHeaderExpandable => true;

        public abstract decimal DocumentRestToPayInForeignCurrency { get; }
        public string DocumentRestToPayTitle
            => SharedStrings.DocRestToPay + Parent.Data.CurrencySymbol;

        /// <summary>
        /// Visibility follows the header's expanded state alone.
        /// </summary>
        public override bool IsDocumentRestToPayVisible => this.IsDocumentItemsHeaderExpanded;

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            this.RaisePropertyChanged(() => this.DocumentRestToPayTitle);
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            base.HandleDataChange(message);
            if (message.Property.Equals(nameof(DataModels.Documents.IssuedInvoice.CurrencySymbol)))
            {
                this.RaisePropertyChanged(() => DocumentRestToPayTitle);
            }

            // A grid price change alters the document total, so the rest-to-pay amount is
            // recalculated by bindings.
            if (message.Property.Equals(nameof(IssuedInvoiceItem.GridPrice)))
            {
                this.RaisePropertyChanged(() => this.DocumentRestToPayInForeignCurrency);
            }
        }
    }
}
