/*
 * Shows one payment (liquidation) of a received invoice, links to its expense cash transaction,
 * and reacts to change messages about received-invoice liquidations. The date and both amounts
 * become read-only once a cash transaction is linked. The screen closes or reloads when a message
 * concerns this same payment.
 */
using System;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceLiquidationViewModel : DocumentLiquidationViewModelBase<
        DataModels.Documents.ReceivedInvoice ,
        DataModels.DocumentItems.ReceivedInvoiceItem,
        DataModels.Liquidations.ReceivedInvoiceLiquidation>
    {
        /// <summary>
        /// A new command is built each time the property is read. Navigation happens only when a
        /// cash transaction Guid exists and the service confirms the document exists and the user
        /// can access it.
        /// </summary>
        public override ICommand ShowCashTransactionCommand => new MvxCommand(async () =>
        {
            if (Data?.CashTransactionGuid != null && await Mvx.IoCProvider.Resolve<ExpenseCashTransactionViewModelService>().CheckIfDocumentExistAndUserHasAccess(Data.CashTransactionGuid.Value))
            {
                await NavigateToAsync<ExpenseCashTransactionViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = Data.CashTransactionGuid.Value });
            }
        });

        /// <summary>
        /// Because this handler is async void, the message sender cannot await the reload.
        /// </summary>
        protected override async void OnItemChangedMessage(ItemChangedMessage<ReceivedInvoiceLiquidation> message)
        {
            // Messages without an item, and any that arrive before data is loaded, are ignored.
            if (message?.Item == null || Data == null)
            {
                return;
            }
            // An empty invoice reference means this payment has been detached from its invoice,
            // so the top detail screen is closed.
            if (message.Item.InvoiceGuid == Guid.Empty && message.Item.Guid == Data.Guid)
            {
                // The method does not return after closing: the Guid check below matches, so
                // LoadDataAsync still runs.
                Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel?.CloseSelf();
            }
            // Messages for other payments stop here; only this payment reloads.
            if (message.Item.Guid != Data.Guid)
            {
                return;
            }

            await LoadDataAsync();
        }

        /// <summary>
        /// Editing the date needs edit mode, loaded data and no linked cash transaction.
        /// </summary>
        public override bool IsDateEditable => IsInEditMode && Data != null && !Data.CashTransactionGuid.HasValue;

        /// <summary>
        /// Both currency amounts stay fixed once a cash transaction is linked.
        /// </summary>
        public override bool IsAmountInHomeCurrencyEditable => base.IsAmountInHomeCurrencyEditable && !Data.CashTransactionGuid.HasValue;

        public override bool IsAmountInForeignCurrencyEditable => base.IsAmountInForeignCurrencyEditable && !Data.CashTransactionGuid.HasValue;
    }
}
