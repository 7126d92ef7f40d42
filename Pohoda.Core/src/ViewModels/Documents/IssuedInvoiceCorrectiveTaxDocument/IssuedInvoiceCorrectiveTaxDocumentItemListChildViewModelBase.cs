/*
 * Specializes the issued-invoice item list for corrective tax documents: it fixes the item type,
 * computes the rest to pay in foreign currency, and chooses how a tapped item is opened.
 * LoadListAsync first runs the base list load and then fetches the liquidation sums for the parent
 * document. DocumentRestToPayInForeignCurrency reads those sums, so it depends on that load having
 * stored them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    public class IssuedInvoiceCorrectiveTaxDocumentItemListChildViewModelBase<
            TDocument, 
            TViewModel,
            TDocumentFactory,
            TDocumentItemViewModel,
            TNumericalSerie, 
            TLiquidation>
        : IssuedInvoiceItemListChildViewModelBase<
            TDocument,
            IssuedInvoiceCorrectiveTaxDocumentItem,
            TViewModel,
            TNumericalSerie,
            TDocumentFactory,
            TDocumentItemViewModel,
            TLiquidation>
        where TDocument : IssuedInvoiceCorrectiveTaxDocumentBase, new()
        where TViewModel : DocumentViewModelBase<TDocument, IssuedInvoiceCorrectiveTaxDocumentItem, TViewModel, TNumericalSerie, TDocumentFactory, TDocumentItemViewModel>, new()
        where TDocumentFactory : DocumentFactory<TDocument, IssuedInvoiceCorrectiveTaxDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, IssuedInvoiceCorrectiveTaxDocumentItem, TDocumentFactory>
        where TNumericalSerie : NumericalSeriesBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        /// <summary>
        /// Gives zero whenever the parent has no data or the liquidation sums have not been loaded.
        /// </summary>
        public override decimal DocumentRestToPayInForeignCurrency 
        { 
            get
            {
                // Example: a foreign total of 1000 with 400 already liquidated gives 600. The
                // result is not clamped, so 1100 liquidated gives -100.
                return Parent.Data != null && DocumentLiquidationSums != null ? Parent.Data.TotalPriceInForeignCurrency - DocumentLiquidationSums.LiquidatedAmountInForeignCurrency : Decimal.Zero;
            } 
        }

        protected override async Task ItemSelectedAction(DocumentItemGridRowViewModel<IssuedInvoiceCorrectiveTaxDocumentItem> item)
        {
            var choices = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

            // A choice dialog comes first only when the document is not being edited and the item
            // is linked to a received order or an issue slip. In every other case the item detail
            // opens at once.
            if (!Parent.IsInEditMode && 
                (item.Data.HasReceivedOrder || item.Data.HasIssueSlip))
            {
                // The single option opens the item detail through the same navigation used by the
                // direct path below.
                choices.Add(ChoiceDialogItem.Create(SharedStrings.InvoiceToItemDetail, ItemDetailChoiceEnum.ShowItemDetail, async () => await NavigateToItemDetailAsync(item)));
                
                var choiceArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, choices, true);

                await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceArgs);
            }
            else
            {
                await NavigateToItemDetailAsync(item);
            }
        }

        /// <summary>
        /// Keeps the base list loading and adds one extra query for the document's liquidation
        /// totals.
        /// </summary>
        protected override async Task LoadListAsync(CancellationToken token)
        {
            await base.LoadListAsync(token);

            // Runs after the base load so that Parent.Data is in place. The same token is passed
            // on, so cancelling also stops the sums query.
            DocumentLiquidationSums = await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>().GetDocumentLiquidationSumsAsync(Parent.Data.Guid, token);
        }
    }
}
