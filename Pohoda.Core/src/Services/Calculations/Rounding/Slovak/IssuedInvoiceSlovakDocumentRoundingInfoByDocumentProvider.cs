/*
 * Applies the liquidation-aware Slovak rounding rules to issued invoices, refusing 5-cent rounding
 * once the liquidation service reports a liquidation.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class IssuedInvoiceSlovakDocumentRoundingInfoByDocumentProvider : DocumentWithLiquidationSlovakDocumentRoundingInfoByDocumentProviderBase<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation>
    {

    }
}
