/*
 * Handles liquidation of received invoices, which are paid through expense cash transactions
 * instead of receipt ones. It supplies the invoice's advance invoice deductions to the standalone
 * amount-to-pay calculation. It also replaces the opener for the created cash transaction so the
 * existence check and the navigation both use the expense types.
 */
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.Services.DocumentLiquidationHandler
{
    public class ReceivedInvoiceLiquidationHandlerService : DocumentLiquidationHandlerServiceBase<
        ReceivedInvoice,
        ReceivedInvoiceViewModel,
        ReceivedInvoiceLiquidation,
        ExpenseCashTransaction, DataModels.DocumentItems.ExpenseCashTransactionItem>
    {
        /// <summary>
        /// Mirrors the base version with the expense service and view model. Without this override,
        /// the guid would be checked in ReceiptCashTransactionService and opened in the receipt
        /// view model.
        /// </summary>
        protected override async Task ShowCashTransaction(DocumentCashTransactionLiquidationResult<ReceivedInvoice> result)
        {
            if (result.CashTransaction == null)
            {
                return;
            }

            if (!await Mvx.IoCProvider.Resolve<ExpenseCashTransactionService>().ExistsAsync(result.CashTransaction.Guid))
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.DocOpenDeleted);
                return;
            }

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<ExpenseCashTransactionViewModel, NavigationParentItemDetail>(
                    new NavigationParentItemDetail { Guid = result.CashTransaction.Guid });
        }

        /// <summary>
        /// Both deductions come from the invoice itself and feed the foreign and home amount-to-pay
        /// calculations respectively.
        /// </summary>
        protected override decimal GetAdvanceInvoiceDeductionInForeignCurrency(ReceivedInvoice document) => document.AdvanceInvoiceDeductionInForeignCurrency;

        protected override decimal GetAdvanceInvoiceDeduction(ReceivedInvoice document) => document.AdvanceInvoiceDeduction;
    }
}
