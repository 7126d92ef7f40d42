/*
 * Builds Czech per-VAT-rate recapitulation totals on top of the shared sum-of-amounts base. With
 * VAT rounding enabled and home currency, items priced without VAT are summed as rounded base plus
 * rounded VAT. Items priced with VAT are summed as gross amounts, and the VAT is then taken out of
 * the rounded gross using the rate's coefficient. Any other case falls back to the base
 * GetSumOfAmountsForVatRates. Document-type subclasses only decide whether liquidation items are
 * added.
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

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

/// <summary>
/// Marked for singleton registration with its interfaces, limited to the Czech application locale.
/// </summary>
[IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
public abstract class CzechSumOfAmountsServiceBase<TDocument, TDocumentItem> : SumOfAmountsServiceBase<TDocument,
    TDocumentItem>
    where TDocument : Document<TDocumentItem>
    where TDocumentItem : DocumentItem, new()
{
    /// <summary>
    /// Returns one SumOfAmounts for the items sharing rateVat; the result's RateVAT is rateVat,
    /// while the tariff percentage comes from vatRateItems.
    /// </summary>
    protected override SumOfAmounts GetSumOfAmountsForVatRatesByAppLocale(List<VatRateItem> vatRateItems, SumOfAmounts[] itemsForRateVat,
        DocumentRoundingInfo documentRoundingInfo, bool isCalculatingInForeignCurrency, int rateVat)
    {
        // With no VAT rounding, or when amounts are in a foreign currency, the split by pricing
        // method is skipped and the plain base aggregation is used.
        if (documentRoundingInfo.VatRoundingType == SupportedVatRoundingTypeEnum.None || isCalculatingInForeignCurrency) {
            return GetSumOfAmountsForVatRates(itemsForRateVat, documentRoundingInfo, rateVat);
        }
            
        // Looks up the tariff by the first item's RateVAT; First throws if itemsForRateVat is
        // empty or no VatRateItem has that VatSort.
        var vatRate = vatRateItems.First(i => i.VatSort == itemsForRateVat.First().RateVAT).VatTariff;

        // Items priced without VAT keep their own base and VAT; each group is summed and rounded
        // with the document's amount or VAT rounding.
        var tbWoVatSum = GetRoundedTotalAmount(itemsForRateVat.Where(i => !i.IsWithVat).Select(i => i.TaxBase), documentRoundingInfo.Amount);
        var vatWoVatSum = GetRoundedTotalAmount(itemsForRateVat.Where(i => !i.IsWithVat).Select(i => i.VAT), documentRoundingInfo.Vat);
            
        // The gross total of the items priced without VAT: their rounded base plus rounded VAT.
        var grossWoVatSum = vatWoVatSum + tbWoVatSum;
            
        // Items priced with VAT are summed as gross (base + VAT) and rounded once as an amount, so
        // their base is derived from the gross, not summed per item.
        var tbWithVatSum = GetRoundedTotalAmount(itemsForRateVat.Where(i => i.IsWithVat).Select(i => i.TaxBase + i.VAT), documentRoundingInfo.Amount);
        // Extracts VAT from the gross with rate / (100 + rate); at 21 % a gross of 121.00 gives
        // 121 × 21/121 = 21.00 VAT.
        var tbWithVatVatSum = RoundingService.Round(tbWithVatSum * (vatRate / (100 + vatRate)), documentRoundingInfo.Vat);
        // The base is what remains, so base + VAT equals the rounded gross exactly (121.00 − 21.00
        // = 100.00).
        var tbWithVatTbSum = tbWithVatSum - tbWithVatVatSum;

        // Each field adds the two groups; TotalAmount is the without-VAT gross plus the rounded
        // with-VAT gross.
        return new SumOfAmounts {
            TaxBase = tbWoVatSum + tbWithVatTbSum,
            RateVAT = rateVat,
            VAT = vatWoVatSum + tbWithVatVatSum,
            TotalAmount = grossWoVatSum + tbWithVatSum
        };
    }
}
