/*
 * Handles liquidation of issued invoices paid through receipt cash transactions. Unlike the base,
 * it feeds the invoice's own advance invoice deductions, in home and foreign currency, into the
 * amount-to-pay calculation of a standalone liquidation.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.Services.DocumentLiquidationHandler
{
      public class InvoiceLiquidationHandlerService : DocumentLiquidationHandlerServiceBase<
            IssuedInvoice,
            IssuedInvoiceViewModel,
            IssuedInvoiceLiquidation,
            ReceiptCashTransaction,DataModels.DocumentItems.ReceiptCashTransactionItem>
      {
            /// <summary>
            /// Read straight from the invoice; both overrides must stay in step so each currency
            /// subtracts its own deduction.
            /// </summary>
            protected override decimal GetAdvanceInvoiceDeduction(IssuedInvoice document) => document.AdvanceInvoiceDeduction;

            protected override decimal GetAdvanceInvoiceDeductionInForeignCurrency(IssuedInvoice document) => document.AdvanceInvoiceDeductionInForeignCurrency;
      }
}
