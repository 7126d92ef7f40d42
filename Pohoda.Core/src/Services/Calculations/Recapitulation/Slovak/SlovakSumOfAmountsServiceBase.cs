/*
 * Builds Slovak recapitulation totals on top of the shared sum-of-amounts base. Document rounding
 * is applied only to a share of the total chosen by GetDocumentAmountToRound, which defaults to
 * the whole total and can be narrowed by subclasses. With VAT rounding on and home currency, each
 * rate's VAT is computed once from the rounded sum of item bases instead of summing item VAT. Any
 * other case falls back to the base GetSumOfAmountsForVatRates. Document-type subclasses decide
 * whether liquidation items are added.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

/// <summary>
/// Marked for singleton registration with its interfaces, limited to the Slovak application locale.
/// </summary>
[IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
public abstract class SlovakSumOfAmountsServiceBase<TDocument, TDocumentItem> : SumOfAmountsServiceBase<TDocument,
    TDocumentItem>
    where TDocument : Document<TDocumentItem>
    where TDocumentItem : DocumentItem, new()
{
    /// <summary>
    /// Rounds only the chosen share and adds the rest back exactly; with the default share, the
    /// part not rounded is 0 and the whole total is rounded.
    /// </summary>
    protected override decimal CalculateRoundedPrice(TDocument document, RoundingInfo documentRounding, decimal documentTotalAmountWithoutRounding,
        DocumentCalculationReason calculationReason)
    {
        var documentAmountToRound = GetDocumentAmountToRound(document, documentTotalAmountWithoutRounding, calculationReason);
        // Example: total 10.03 with 4.03 to round leaves 6.00 that bypasses documentRounding.
        var documentAmountToNotRound = documentTotalAmountWithoutRounding - documentAmountToRound;

        return GetRoundedAmount(documentAmountToRound, documentRounding) + documentAmountToNotRound;
    }

    /// <summary>
    /// Default share is the whole unrounded total; subclasses override this to round less, down to
    /// 0.
    /// </summary>
    protected virtual decimal GetDocumentAmountToRound(TDocument document, decimal documentTotalAmountWithoutRounding, DocumentCalculationReason calculationReason) 
        => documentTotalAmountWithoutRounding;
    
    /// <summary>
    /// Returns one SumOfAmounts for the items sharing rateVat; the result's RateVAT is rateVat,
    /// while the tariff percentage comes from vatRateItems.
    /// </summary>
    protected override SumOfAmounts GetSumOfAmountsForVatRatesByAppLocale(List<VatRateItem> vatRateItems, SumOfAmounts[] itemsForRateVat,
        DocumentRoundingInfo documentRoundingInfo, bool isCalculatingInForeignCurrency, int rateVat)
    {
        // With no VAT rounding, or in a foreign currency, per-item amounts are aggregated by the
        // base helper instead.
        if (documentRoundingInfo.VatRoundingType is SupportedVatRoundingTypeEnum.None || isCalculatingInForeignCurrency) {
            return GetSumOfAmountsForVatRates(itemsForRateVat, documentRoundingInfo, rateVat);
        }
            
        // Sums all item bases regardless of IsWithVat and rounds once with the document's amount
        // rounding.
        var taxBaseSum = GetRoundedTotalAmount(itemsForRateVat.Select(i => i.TaxBase), documentRoundingInfo.Amount);
            
        // Tariff lookup keyed by the first item's RateVAT; First throws if itemsForRateVat is
        // empty or no VatRateItem matches.
        var vatRate = vatRateItems.First(i => i.VatSort == itemsForRateVat.First().RateVAT).VatTariff;
        // VAT comes from the rounded base: at 20 % a base of 100.00 gives 20.00, rounded with the
        // document's VAT rounding.
        var vatSum = RoundingService.Round(taxBaseSum * (vatRate / 100), documentRoundingInfo.Vat);
            
        // Total is rounded VAT plus rounded base, so the three fields always add up (20.00 +
        // 100.00 = 120.00).
        var totalSum = vatSum + taxBaseSum;
            
        return new SumOfAmounts {
            TaxBase = taxBaseSum,
            RateVAT = rateVat,
            VAT = vatSum,
            TotalAmount = totalSum
        };
    }
}
