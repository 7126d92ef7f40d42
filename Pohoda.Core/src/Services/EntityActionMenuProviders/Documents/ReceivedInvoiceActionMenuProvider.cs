/*
 * Received invoices use the liquidation-aware document menu unchanged and add no actions of their
 * own.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class ReceivedInvoiceActionMenuProvider : DocumentWithLiquidationsActionMenuProvider<ReceivedInvoice, ReceivedInvoiceLiquidation>
    {
    }
}
