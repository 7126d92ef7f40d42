/*
 * Fills the invoice totals block of a PDF from a document's items and header amounts.
 * SetPdfInvoiceSumData is the entry point: it splits item prices into liquidation and
 * non-liquidation sums and takes the rounding amount. It then derives the total to pay and the
 * items sum through the private helpers. The helpers pick an old or a new advance-deduction
 * calculation depending on whether the document's foreign-currency deduction prices are zero. When
 * the PDF is in foreign currency, amounts come from the foreign-currency interfaces, so the
 * document and its items must implement them or the casts throw. A separate public method returns
 * a VAT total for Slovak documents, grouped by rate and rounded to 0.01.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Pdf.PDF;
using System.Linq;
using System.Collections.Generic;


namespace Pohoda.Core.Export
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class PhPdfDocumentSumDataCalculationService<TDocumentItem> where TDocumentItem : DocumentItem, new()
    {
        private IRoundingService roundingService;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on first access and then cached, so nothing is
        /// resolved unless the Slovak VAT method runs.
        /// </summary>
        protected IRoundingService RoundingService => roundingService ??= Mvx.IoCProvider.Resolve<IRoundingService>();
        public void SetPdfInvoiceSumData(PdfInvoice pdfDocument, Document<TDocumentItem> document, PdfInvoiceSumData data)
        {
            // The flag turns repeated calls on the same data into no-ops; because the sums below
            // use +=, a second pass would otherwise double them.
            if (data.IsSuccessfullyCalculated)
            {
                return;
            }

            // These sums collect only tax-document liquidation items with a non-zero VAT rate.
            // They stay local and are used only by the items-sum step for the new deduction
            // calculation.
            decimal sumTaxDeductionPriceFromItemsWithoutZeroVatRate = 0;
            decimal sumTaxDeductionVatFromItemsWithoutZeroVatRate = 0;

            foreach (TDocumentItem documentItem in document.Items)
            {
                // An item goes to the liquidation sums only when it is an IssuedInvoiceItem with
                // one of these three transfer types, rounding included. Every other item,
                // including any other item type, goes to the non-liquidation sums.
                if (documentItem is IssuedInvoiceItem issuedInvoiceItem && (issuedInvoiceItem.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice ||
                                                                            issuedInvoiceItem.Transferred == TransferTypeEnum.Rounding ||
                                                                            issuedInvoiceItem.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument))
                {
                    // Zero-rate tax-document items still reach the liquidation sums below, but
                    // they are left out of the tax-deduction sums.
                    if (issuedInvoiceItem.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument && issuedInvoiceItem.RateVAT != 0)
                    {
                        // Amounts are taken in the currency of the printed document.
                        sumTaxDeductionPriceFromItemsWithoutZeroVatRate += pdfDocument.IsInForeignCurrency ? issuedInvoiceItem.PriceInForeignCurrency : issuedInvoiceItem.Price;
                        sumTaxDeductionVatFromItemsWithoutZeroVatRate += pdfDocument.IsInForeignCurrency ? issuedInvoiceItem.PriceVatInForeignCurrency : issuedInvoiceItem.PriceVAT;
                    }

                    data.SumLiquidationPriceFromItems += pdfDocument.IsInForeignCurrency ? issuedInvoiceItem.PriceInForeignCurrency : issuedInvoiceItem.Price;
                    data.SumLiquidationVatFromItems += pdfDocument.IsInForeignCurrency ? issuedInvoiceItem.PriceVatInForeignCurrency : issuedInvoiceItem.PriceVAT;
                }
                else
                {
                    if (pdfDocument.IsInForeignCurrency)
                    {
                        // This cast throws InvalidCastException for an item that does not
                        // implement IForeignCurrencyDocumentItem.
                        var foreignCurrencyDocumentItem = (Pohoda.Core.DataModels.DocumentItems.IForeignCurrencyDocumentItem)documentItem;
                        data.SumNotLiquidationPriceFromItems += foreignCurrencyDocumentItem.PriceInForeignCurrency;
                        data.SumNotLiquidationVatFromItems += foreignCurrencyDocumentItem.PriceVatInForeignCurrency;
                    }
                    else
                    {
                        data.SumNotLiquidationPriceFromItems += documentItem.Price;
                        data.SumNotLiquidationVatFromItems += documentItem.PriceVAT;
                    }
                }
            }

            // The foreign-currency branch requires the document to implement
            // IForeignCurrencyDocument.
            data.Rounding = pdfDocument.IsInForeignCurrency ? ((IForeignCurrencyDocument)document).RoundingAmountInForeignCurrency : document.RoundingAmount;
            // Runs after the loop, so both the total and the items sum read liquidation sums that
            // are already complete.
            data.TotalToPay = CalculateTotalToPay(pdfDocument, document, data);

            SetSumOfItemsOnPdfInvoiceSumData(pdfDocument, document, data, sumTaxDeductionPriceFromItemsWithoutZeroVatRate, sumTaxDeductionVatFromItemsWithoutZeroVatRate);

            data.IsSuccessfullyCalculated = true;
        }

        private void SetSumOfItemsOnPdfInvoiceSumData(PdfInvoice pdfDocument, Document<TDocumentItem> document, PdfInvoiceSumData data, decimal sumTaxDeductionPriceFromItemsWithoutZeroVatRate, decimal sumTaxDeductionVatFromItemsWithoutZeroVatRate)
        {
            // Without rounding, the items sum is simply the non-liquidation sums collected in the
            // loop.
            if (pdfDocument.IsDocumentWithRounding)
            {
                (decimal sumPriceOfAllItems, decimal sumVatOfAllItems) = GetSumOfDocumentItemPrices(pdfDocument, document);

                // The old path subtracts all liquidation sums, while the other path subtracts only
                // the tax-document deductions. With all items at 1000, liquidation at 200 and tax
                // deductions at 150, the old path gives 800 and the other gives 850. Documents
                // without IAdvanceInvoiceDeductionPriceSupport take the second branch.
                if (IsDocumentInvoiceWithOldDeductionCalculation(document))
                {
                    data.SumOfItemsPrice = sumPriceOfAllItems - data.SumLiquidationPriceFromItems;
                    data.SumOfItemsVat = sumVatOfAllItems - data.SumLiquidationVatFromItems;
                }
                else
                {
                    data.SumOfItemsPrice = sumPriceOfAllItems - sumTaxDeductionPriceFromItemsWithoutZeroVatRate;
                    data.SumOfItemsVat = sumVatOfAllItems - sumTaxDeductionVatFromItemsWithoutZeroVatRate;
                }
            }
            else
            {
                data.SumOfItemsPrice = data.SumNotLiquidationPriceFromItems;
                data.SumOfItemsVat = data.SumNotLiquidationVatFromItems;
            }
        }

        private (decimal priceSum, decimal vatSum) GetSumOfDocumentItemPrices(PdfInvoice pdfDocument, Document<TDocumentItem> document)
        {
            decimal sumPriceOfAllItems = 0;
            decimal sumVatOfAllItems = 0;

            // Foreign currency adds up the items one by one, while the domestic case reads the
            // totals already stored on the document header.
            if (pdfDocument.IsInForeignCurrency)
            {
                foreach (TDocumentItem documentItem in document.Items)
                {
                    var foreignCurrencyDocumentItem = (Pohoda.Core.DataModels.DocumentItems.IForeignCurrencyDocumentItem)documentItem;
                    sumPriceOfAllItems += foreignCurrencyDocumentItem.PriceInForeignCurrency;
                    sumVatOfAllItems += foreignCurrencyDocumentItem.PriceVatInForeignCurrency;
                }
            }
            else
            {
                // The price sum adds document.Price to the three rate bases, while the VAT sum has
                // only the three rate VAT amounts.
                sumPriceOfAllItems = document.PriceHigh + document.PriceLow + document.PriceThird + document.Price;
                sumVatOfAllItems = document.PriceHighVAT + document.PriceLowVAT + document.PriceThirdVAT;
            }

            return (sumPriceOfAllItems, sumVatOfAllItems);
        }

        private bool IsDocumentInvoiceWithOldDeductionCalculation(Document<TDocumentItem> document)
        {
            // True only for documents implementing the interface with both foreign-currency
            // deduction prices at zero. IsDocumentInvoiceWithNewDeductionCalculation is its
            // complement only among such documents, so other documents match neither.
            return (document is IAdvanceInvoiceDeductionPriceSupport advInvDeductPrice 
                && advInvDeductPrice.TaxAdvanceInvoiceDeductionPriceInForeignCurrency == decimal.Zero 
                && advInvDeductPrice.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency == decimal.Zero);
        }

        private decimal CalculateTotalToPay(PdfInvoice pdfDocument, Document<TDocumentItem> document, PdfInvoiceSumData data)
        {
            if (IsDocumentInvoiceWithNewDeductionCalculation(document))
            {
                // Adds the liquidation sums to the foreign-currency total; for example, 1000 +
                // (-300) + (-63) gives 637.
                return ((IForeignCurrencyDocument)document).TotalPriceInForeignCurrency + data.SumLiquidationPriceFromItems + data.SumLiquidationVatFromItems;
            }
            else
            {
                // Without a deduction in foreign currency, the total is the document's own total
                // in the currency the PDF is printed in.
                if (!pdfDocument.IsInForeignCurrency)
                {
                    return document.TotalPriceWithVAT;
                }
                else
                {
                    return ((IForeignCurrencyDocument)document).TotalPriceInForeignCurrency;
                }
            }
        }

        private bool IsDocumentInvoiceWithNewDeductionCalculation(Document<TDocumentItem> document)
        {
            return (document is IAdvanceInvoiceDeductionPriceSupport advInvDeductPrice
                && (advInvDeductPrice.TaxAdvanceInvoiceDeductionPriceInForeignCurrency != decimal.Zero
                || advInvDeductPrice.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency != decimal.Zero));
        }

        /// <summary>
        /// Calculate total sum vat of given items for printing in Slovakian documents.
        /// </summary>
        /// <param name="pdfDocument"><see cref="PdfDocument"/> where data is printed.</param>
        /// <param name="items">Items to calculate total sum vat.</param>
        /// <param name="vatRateItems">Vat rate items. Used to calculate vat value based on rate.</param>
        /// <returns>Calculated vat price.</returns>
        public decimal CalculatePriceVatSumOfItemsForSk(PdfInvoice pdfDocument, List<TDocumentItem> items, List<VatRateItem> vatRateItems)
        {
            // Keys are the items' RateVAT codes, which are matched against VatSort below rather
            // than used as percentages.
            var groupedItemRates = new Dictionary<int, decimal>();

            foreach (var item in items)
            {
                // The first item of each rate seeds its entry, and later items of the same rate
                // add to it, so each rate ends with its summed price.
                if (!groupedItemRates.ContainsKey(item.RateVAT))
                {
                    if (pdfDocument.IsInForeignCurrency)
                    {
                        var foreignCurrencyDocumentItem = (Pohoda.Core.DataModels.DocumentItems.IForeignCurrencyDocumentItem)item;
                        groupedItemRates.Add(item.RateVAT, foreignCurrencyDocumentItem.PriceInForeignCurrency);
                    }
                    else
                    {
                        groupedItemRates.Add(item.RateVAT, item.Price);
                    }
                }
                else
                {
                    if (pdfDocument.IsInForeignCurrency)
                    {
                        var foreignCurrencyDocumentItem = (Pohoda.Core.DataModels.DocumentItems.IForeignCurrencyDocumentItem)item;
                        groupedItemRates[item.RateVAT] += foreignCurrencyDocumentItem.PriceInForeignCurrency;
                    }
                    else
                    {
                        groupedItemRates[item.RateVAT] += item.Price;
                    }
                }
            }

            decimal vatValue = 0;

            // Rate 0 is skipped and never looked up. Single throws when no VAT rate item, or more
            // than one, has a matching VatSort.
            foreach (var itemRate in groupedItemRates.Where(i => i.Key != 0))
            {
                var vatRate = vatRateItems.Single(i => i.VatSort == itemRate.Key).VatTariff;
                // Two items of one rate priced 100 and 50 with tariff 20 give 30. One item priced
                // 33.33 with tariff 10 gives 3.333, so the total is 33.333.
                vatValue += itemRate.Value * (vatRate / 100);
            }

            // Rounding happens once, on the grand total, mathematically to 0.01; the example above
            // returns 33.33.
            var roundingInfo = new RoundingInfo(RoundingMethod.Mathematical, 0.01m);
            return RoundingService.Round(vatValue, roundingInfo);
        }
    }
}
