/*
 * Bundles the rounding rules a document uses, one RoundingInfo per kind of value plus
 * rounding-type settings. CalculationServiceBase obtains one from the registered provider and
 * caches it, and CommonCalculationService rounds converted amounts and VAT with its Amount rule.
 */
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Calculations.Rounding
{
    public class DocumentRoundingInfo
    {
        public RoundingInfo Quantity { get; set; }
        public RoundingInfo UnitPrice { get; set; }
        public RoundingInfo DiscountPercentage { get; set; }
        public RoundingInfo Amount { get; set; }
        public RoundingInfo Vat { get; set; }
        public RoundingInfo Document { get; set; }
        public RoundingInfo ForeignCurrencyDocument { get; set; }
        public SupportedDocumentRoundingTypeEnum DocumentRoundingType { get; set; }
        public SupportedVatRoundingTypeEnum VatRoundingType { get; set; }
        public bool IsVatCalculatedFromRounding { get; set; }
    }
}
