/*
 * Binds the liquidation handler base to issued corrective tax documents, their view model and
 * liquidation type, paid through receipt cash transactions. It overrides nothing, so advance
 * deductions stay zero.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Core.Services.DocumentLiquidationHandler
{
      public class InvoiceCorrectiveTaxDocumentLiquidationHandler : DocumentLiquidationHandlerServiceBase<
            IssuedInvoiceCorrectiveTaxDocument,
            IssuedInvoiceCorrectiveTaxDocumentViewModel,
            IssuedInvoiceCorrectiveTaxDocumentLiquidation,
            ReceiptCashTransaction, DataModels.DocumentItems.ReceiptCashTransactionItem>
      {
      }
}
