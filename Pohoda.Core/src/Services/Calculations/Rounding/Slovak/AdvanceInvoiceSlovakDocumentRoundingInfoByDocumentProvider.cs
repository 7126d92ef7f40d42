/*
 * Applies the liquidation-aware Slovak rounding rules to advance invoices, so 5-cent rounding is
 * also refused once the liquidation service reports an advance invoice liquidation.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class AdvanceInvoiceSlovakDocumentRoundingInfoByDocumentProvider : DocumentWithLiquidationSlovakDocumentRoundingInfoByDocumentProviderBase<AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceLiquidation>
    {

    }
}
