/*
 * Specializes the generic liquidation view-model service for issued invoice credit note
 * liquidations with corrective tax document items, adding no members.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class InvoiceCreditNoteLiquidationViewModelService : DocumentLiquidationViewModelService<IssuedInvoiceCreditNoteLiquidation, IssuedInvoiceCreditNote,
        IssuedInvoiceCorrectiveTaxDocumentItem>
    {
    }
}
