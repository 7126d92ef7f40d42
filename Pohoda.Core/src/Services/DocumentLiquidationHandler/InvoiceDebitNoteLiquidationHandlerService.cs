/*
 * Binds the liquidation handler base to issued debit notes, their view model and liquidation type,
 * paid through receipt cash transactions. With no overrides, advance deductions stay zero and the
 * base opener is used.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.Services.DocumentLiquidationHandler
{
      public class InvoiceDebitNoteLiquidationHandlerService : DocumentLiquidationHandlerServiceBase<
            IssuedInvoiceDebitNote,
            IssuedInvoiceDebitNoteViewModel,
            IssuedInvoiceDebitNoteLiquidation,
            ReceiptCashTransaction, DataModels.DocumentItems.ReceiptCashTransactionItem>
      {
            
      }
}
