/*
 * Deletes advance invoices through the liquidation-aware document service. It supplies the
 * confirmation title format and the message shown when an already liquidated advance invoice
 * cannot be deleted.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
   public class AdvanceInvoiceDeleteService : DocumentWithLiquidationDeleteService<AdvanceInvoice, DataModels.Liquidations.AdvanceInvoiceLiquidation, AdvanceInvoiceItem>
   {
      protected override string DeletedEntityTitle => SharedStrings.AdvanceInvoiceTextDelete;

      protected override string CannotDeleteLiquidatedDocumentMessage => SharedStrings.CannotDeleteLiquidatedAdvanceInvoice;
   }
}
