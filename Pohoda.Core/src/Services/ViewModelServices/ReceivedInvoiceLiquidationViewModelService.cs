/*
 * Binds the generic liquidation service to received invoices, their items and their liquidations,
 * adding no behaviour.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class ReceivedInvoiceLiquidationViewModelService : DocumentLiquidationViewModelService<ReceivedInvoiceLiquidation, ReceivedInvoice, ReceivedInvoiceItem>
    {
    }
}
