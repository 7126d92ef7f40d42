/*
 * Applies the plain Slovak rounding rules to advance invoice tax documents, with no liquidation
 * check and no overrides.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class AdvanceInvoiceTaxDocumentSlovakDocumentRoundingInfoByDocumentProvider : SlovakDocumentRoundingInfoByDocumentProviderBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {

    }
}
