/*
 * Applies the liquidation-aware Slovak rounding rules to issued debit notes, using the corrective
 * tax document item and liquidation types shared with credit notes.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class IssuedInvoiceDebitNoteSlovakDocumentRoundingInfoByDocumentProvider : DocumentWithLiquidationSlovakDocumentRoundingInfoByDocumentProviderBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {

    }
}
