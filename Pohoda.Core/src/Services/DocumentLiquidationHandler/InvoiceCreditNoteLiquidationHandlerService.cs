/*
 * Binds the liquidation handler base to issued credit notes, their view model and liquidation
 * type, paid through receipt cash transactions. With no overrides, advance deductions stay zero
 * and the base opener is used.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.Services.DocumentLiquidationHandler
{
      public class InvoiceCreditNoteLiquidationHandlerService : DocumentLiquidationHandlerServiceBase<
            IssuedInvoiceCreditNote,
            IssuedInvoiceCreditNoteViewModel,
            IssuedInvoiceCreditNoteLiquidation,
            ReceiptCashTransaction, DataModels.DocumentItems.ReceiptCashTransactionItem>
      {
            
      }
}
