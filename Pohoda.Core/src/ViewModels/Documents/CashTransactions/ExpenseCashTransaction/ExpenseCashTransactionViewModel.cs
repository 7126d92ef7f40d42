/*
 * View model for an expense cash transaction document; it builds its child view models and pays
 * received invoices from the document's items. Paying needs a connection. It groups items by
 * received invoice to get the amounts to liquidate and diffs them against the original amounts. It
 * then snapshots the current items and hands the data to the payment picker through a static
 * navigation cache before navigating there.
 */
using MvvmCross.Commands;
using Plugin.Connectivity;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static Pohoda.Core.Helpers.LiquidationHelper;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction
{
    public class ExpenseCashTransactionViewModel : CashTransactionViewModel<DataModels.Documents.ExpenseCashTransaction,
        ExpenseCashTransactionItem, ExpenseCashTransactionViewModel, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel, ExpenseCashTransactionNumericalSerie>
    {
        public override string Title => SharedStrings.ExpenseCashTransactionTitle;

        public ExpenseCashTransactionViewModel() : base()
        {

        }

        /// <summary>
        /// Each call creates a fresh set of the five child view models.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new ExpenseCashTransactionHeaderChildViewModel();
            DetailViewModel = new ExpenseCashTransactionDetailChildViewModel();
            NoteViewModel = new ExpenseCashTransactionNoteChildViewModel();
            ItemsViewModel = new ExpenseCashTransactionItemListChildViewModel();
            VatViewModel = new ExpenseCashTransactionVatChildViewModel();
        }

        /// <summary>
        /// Liquidation items can be added only when every item is linked to a received invoice and
        /// the document is not in a foreign currency; an empty item list passes the first test.
        /// </summary>
        public override bool CanAddLiquidationItem => !ItemsViewModel.Items.Any(x => x.Data.ReceivedInvoiceGuid == null) &&
            !Data.IsDocumentInForeignCurrency;

        /// <summary>
        /// Each read of this property creates a new command.
        /// </summary>
        public override ICommand PayDocumentCommand => new MvxAsyncCommand(async () =>
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.PayWithCashTransactionNoInternetConnection);
                return;
            }

            List<LiquidatedDocumentInfo> toLiquidate = ComputeLiquidatedAmounts();
            List<LiquidatedDocumentInfo> infoToRemove = ComputeLiquidatedAmountDifference(OriginalLiquidatedAmounts, toLiquidate);
            // The item list is copied before navigation, so later additions or removals in
            // Data.Items do not change the snapshot, though the items themselves are shared.
            OriginalItems = new List<ExpenseCashTransactionItem>(Data.Items);
            // The picker takes its data from the static cache, so the cache must be filled before
            // NavigateTo.
            NavigationStaticCache.CachedObject = new DocumentPaymentPickerTransferData<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem>(Data, toLiquidate, infoToRemove);
            await this.NavigateTo<DocumentPaymentPickerViewModel<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem>>(new NavigationParentItemDetail());
        });

        /// <summary>
        /// Items without a received invoice are skipped; for example, two items for invoice A at
        /// 100 + 21 VAT and 50 + 10.5 VAT give one entry for A of 181.5.
        /// </summary>
        protected override List<LiquidatedDocumentInfo> ComputeLiquidatedAmounts() =>
            Data.Items.Where(i => i.ReceivedInvoiceGuid != null)
            .GroupBy(i => i.ReceivedInvoiceGuid.Value)
            .Select(g => new LiquidatedDocumentInfo(g.Key,
                Velsara.Common.Constants.Enums.DocumentTypeEnum.ReceivedInvoice,
                g.Sum(i => i.Price + i.PriceVAT))).ToList();

        /// <summary>
        /// Always reports equal, so data carried over from the business partner is never treated as
        /// changed.
        /// </summary>
        protected override bool CheckDocumentDataEquals(DocumentViewModelBase<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem, ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>.DocumentDataTransferredFromBusinessPartner oldDocumentData) =>
            true;

        /// <summary>
        /// This view model acts as its own parent.
        /// </summary>
        protected override ExpenseCashTransactionViewModel GetParentViewModel() => this;
    }
}
