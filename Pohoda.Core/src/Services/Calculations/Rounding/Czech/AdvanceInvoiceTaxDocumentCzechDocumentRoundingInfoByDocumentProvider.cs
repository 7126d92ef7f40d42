/*
 * Binds the Czech document rounding base to advance invoice tax documents and their items,
 * inheriting all behaviour unchanged.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class AdvanceInvoiceTaxDocumentCzechDocumentRoundingInfoByDocumentProvider :
        CzechDocumentRoundingInfoByDocumentProviderBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {

    }
}
