/*
 * Deletes received invoices through the shared liquidation-aware deletion, supplying only the
 * received-invoice title and the message shown for a liquidated invoice.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class ReceivedInvoiceDeleteService : DocumentWithLiquidationDeleteService<ReceivedInvoice, ReceivedInvoiceLiquidation, ReceivedInvoiceItem>
    {
        protected override string DeletedEntityTitle => SharedStrings.ReceivedInvoiceTextDelete;
        protected override string CannotDeleteLiquidatedDocumentMessage => SharedStrings.CannotDeleteLiquidatedReceivedInvoice;
    }
}
