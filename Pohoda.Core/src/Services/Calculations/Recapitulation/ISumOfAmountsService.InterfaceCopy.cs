/*
 * Builds a list of SumOfAmounts for a document from its VAT rate items, a prepared SumOfAmounts
 * array and rounding info. A flag selects foreign-currency calculation, and the calculation reason
 * defaults to DocumentCalculationReason.Unspecified.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation
{
    public interface ISumOfAmountsService<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
    {
        List<SumOfAmounts> GetSumOfAmounts(TDocument document, List<VatRateItem> vatRateItems,
            SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo roundingInfo,
            bool isCalculatingInfForeignCurrency,
            DocumentCalculationReason calculationReason = DocumentCalculationReason.Unspecified);
    }
}
