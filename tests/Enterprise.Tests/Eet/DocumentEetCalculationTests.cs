/*
 * Tests how the EET amount calculation splits a document's items into the totals a sales record
 * reports. Item and Document are plain property holders for the library's interfaces: the service
 * reads items and rounding from Document and writes each total back into its nullable properties.
 * One test traces the split by VAT rate and item type. The other shows that an item type paired
 * with a rate it may not carry makes the calculation throw.
 */
using System.Collections.Generic;
using Velsara.Eet.Calculations;
using Velsara.Eet.Constants;
using Velsara.Eet.Exceptions;
using Velsara.Eet.Models.Interfaces;
using Xunit;

namespace Enterprise.Tests.Eet
{
    public class DocumentEetCalculationTests
    {
        /// <summary>
        /// Only the properties a test sets matter; unset enum properties keep their default values.
        /// </summary>
        private class Item : IAlredorEetDocumentItem
        {
            public AlredorEetItemType AlredorEetItemType { get; set; }
            public AlredorVatRateType AlredorVatRateType { get; set; }
            public decimal Price { get; set; }
            public decimal Vat { get; set; }
            public decimal PriceWithVat { get; set; }
            public bool ReverseCharge { get; set; }
        }

        /// <summary>
        /// Every total starts null, and the calculation fills in the ones the items give amounts
        /// for.
        /// </summary>
        private class Document : IAlredorEetDocument
        {
            public IEnumerable<IAlredorEetDocumentItem> Items { get; set; }
            public decimal RoundingAmount { get; set; }
            public decimal? SaleTotalAmount { get; set; }
            public decimal? BasicVatRateTotalTaxBase { get; set; }
            public decimal? BasicVatRateTotalVat { get; set; }
            public decimal? FirstReducedVatRateTotalTaxBase { get; set; }
            public decimal? FirstReducedVatRateTotalVat { get; set; }
            public decimal? SecondReducedVatRateTotalTaxBase { get; set; }
            public decimal? SecondReducedVatRateTotalVat { get; set; }
            public decimal? IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
            public decimal? SubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
            public decimal? UsedGoodsSaleWithBasicVatRateTotalAmount { get; set; }
            public decimal? UsedGoodsSaleWithFirstReducedVatRateTotalAmount { get; set; }
            public decimal? UsedGoodsSaleWithSecondReducedVatRateTotalAmount { get; set; }
            public decimal? TaxFreeTaxBaseTotalAmount { get; set; }
            public decimal? TravelServiceTotalAmount { get; set; }
        }

        [Fact]
        public void Amounts_AreSplitByItemTypeAndRate_AndEmptyOnesLeftUnset()
        {
            // Worked split: the two plain items give 100 and 21, and 100 and 12, by their rates.
            // The reverse-charge item's 50 goes to the tax-free base and the used-goods item gives
            // 30. The sale total is 121 + 112 + 50 + 30 + 0.4 rounding = 313.4.
            var document = new Document
            {
                RoundingAmount = 0.4m,
                Items = new[]
                {
                    new Item { AlredorVatRateType = AlredorVatRateType.BasicVatRate, Price = 100m, Vat = 21m, PriceWithVat = 121m },
                    new Item { AlredorVatRateType = AlredorVatRateType.FirstReducedVatRate, Price = 100m, Vat = 12m, PriceWithVat = 112m },
                    new Item { AlredorVatRateType = AlredorVatRateType.BasicVatRate, Price = 50m, Vat = 0m, PriceWithVat = 50m, ReverseCharge = true },
                    new Item { AlredorEetItemType = AlredorEetItemType.UsedGoodsBasicVatRate, Price = 30m, PriceWithVat = 30m },
                },
            };

            new DocumentEetCalculationService().CalculateAndSetEetAmounts(document);

            Assert.Equal(313.4m, document.SaleTotalAmount);
            // The reverse-charge item has the basic rate but is kept out of these totals, which
            // hold only the first item's 100 and 21.
            Assert.Equal((100m, 21m), (document.BasicVatRateTotalTaxBase.Value, document.BasicVatRateTotalVat.Value));
            Assert.Equal((100m, 12m), (document.FirstReducedVatRateTotalTaxBase.Value, document.FirstReducedVatRateTotalVat.Value));
            Assert.Equal(50m, document.TaxFreeTaxBaseTotalAmount);
            Assert.Equal(30m, document.UsedGoodsSaleWithBasicVatRateTotalAmount);
            // No item has the second reduced rate or the travel service type, so these totals stay
            // null rather than zero.
            Assert.Null(document.SecondReducedVatRateTotalTaxBase);
            Assert.Null(document.TravelServiceTotalAmount);
        }

        [Fact]
        public void SpecialItemType_OutsideTheZeroRate_IsRefused()
        {
            var document = new Document
            {
                Items = new[] { new Item { AlredorEetItemType = AlredorEetItemType.TravelService, AlredorVatRateType = AlredorVatRateType.BasicVatRate, PriceWithVat = 10m } },
            };

            // A travel service item at the basic rate makes the whole calculation throw rather
            // than leave that item out.
            Assert.Throws<EetCalculationException>(() => new DocumentEetCalculationService().CalculateAndSetEetAmounts(document));
        }
    }
}
