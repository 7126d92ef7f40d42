/*
 * Generic bill-of-delivery printout that lists goods with quantities and short units but returns
 * empty sequences for prices, totals, rounding, recapitulation and exchange-rate sections.
 * Liquidations from an advance invoice are left out both of the item lines and of the unit-width
 * measurement, so the two stay consistent. Each item line has the item text on the left and the
 * quantity plus a right-aligned unit on the right. A take-over block is added only when the
 * document has an issuer.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;
using Velsara.Common.Extensions;

namespace Velsara.Print.Managers
{
    public class BillOfDeliveryPrintManager<TPrintableDocumentBillOfDelivery> : DocumentPrintManager<TPrintableDocumentBillOfDelivery> where TPrintableDocumentBillOfDelivery : PrintableDocumentBillOfDelivery
    {
        public BillOfDeliveryPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        /// <summary>
        /// Widest short unit among printed items, used to right-align units. Gives 0 when every
        /// item is an advance-invoice liquidation or there are no items.
        /// A null unit counts as length 0.
        /// </summary>
        private int GetMaxLengthOfUnitOfMeasurementShort(TPrintableDocumentBillOfDelivery document)
        {
            return document.Items.Where(i => i.IsLiquidationFromAdvanceInvoice == false).Select(j => (j.UnitOfMeasurementShort ?? string.Empty).Length).DefaultIfEmpty(0).Max();
        }

        protected override IEnumerable<byte> GetIssuedByUserData(TPrintableDocumentBillOfDelivery document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetTakeOverData(TPrintableDocumentBillOfDelivery document)
        {
            List<byte> bytes = new List<byte>();

            // A null, empty or whitespace issuer suppresses both the take-over caption and the
            // twelve line feeds that follow it.
            if (document.Issuer.IsNullOrWhiteSpace())
            {
                return bytes;
            }

            bytes.AddRange(Printer.FormatLongString(GetLocalizedString("TakeOver"), false));
            bytes.AddRange(GetEmptyLinesData(12));

            return bytes;
        }

        protected override IEnumerable<byte> GetDocumentItemCaptionData(TPrintableDocumentBillOfDelivery document)
        {
            List<byte> bytes = new List<byte>();
            // Both caption texts print bold between BoldOn and BoldOff, followed by a single line
            // feed.
            LineWithLeftAndRightText caption = GetLineWithLeftAndRightText(GetLocalizedString("Goods"),
                 GetLocalizedString("Quantity"), true);
            bytes.AddRange(Printer.BoldOn);
            bytes.AddRange(caption.LeftTextInBytes);
            bytes.AddRange(caption.BlankSpaceSizeBetweenTextsInBytes);
            bytes.AddRange(caption.RightTextInBytes);
            bytes.AddRange(Printer.BoldOff);
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }

        protected override IEnumerable<byte> GetDocumentItemHeaderData(TPrintableDocumentBillOfDelivery document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetDocumentItemsData(TPrintableDocumentBillOfDelivery document)
        {
            // Computed once per document, so every item line pads its unit to the same width.
            int maxLengthOfUnitOfMeasurement = GetMaxLengthOfUnitOfMeasurementShort(document);
            // ToList forces the bytes to be generated here, not lazily when the caller enumerates.
            return document.Items.Where(i => i.IsLiquidationFromAdvanceInvoice == false).SelectMany(j => GetItemLine(document, j, maxLengthOfUnitOfMeasurement)).ToList();
        }

        private IEnumerable<byte> GetItemLine(TPrintableDocumentBillOfDelivery document,
            PrintableDocumentItem printableDocumentItem, int maxLengthUnitOfMeasurement)
        {
            List<byte> bytes = new List<byte>();

            string leftTextPart = BuildItemText(document, printableDocumentItem);

            // Items that belong to a set or suite get their text changed by
            // GetCompleteOrSuiteItemText.
            leftTextPart = printableDocumentItem.IsCompletOrSuiteItem
                      ? GetCompleteOrSuiteItemText(leftTextPart)
                      : leftTextPart;

            // The quantity is rounded to at most two decimals, with group separators from the
            // current culture; for example 1234.5 gives " 1,234.5" under an English culture and 2
            // gives " 2".
            string rightTextPart = $" {printableDocumentItem.Quantity:#,0.##}";
            // With a widest unit of 3 characters, "kg" becomes " kg", so quantity 2 yields the
            // right part " 2  kg" and the units line up at the right edge.
            string shortUnitOfMeasurementText = GetUnitOfMeasurementShortAsTextWithBlankSpacePrefix(maxLengthUnitOfMeasurement, printableDocumentItem.UnitOfMeasurementShort);
            string finalRightTextPart = rightTextPart + " " + shortUnitOfMeasurementText;

            // Text items with zero quantity and items flagged IsCompletOrSuite print no quantity
            // or unit, leaving only the left text.
            if ((printableDocumentItem.IsTextItem && printableDocumentItem.Quantity == 0) || printableDocumentItem.IsCompletOrSuite)
            {
                finalRightTextPart = string.Empty;
            }

            LineWithLeftAndRightText line = GetLineWithLeftAndRightText(leftTextPart,
                    finalRightTextPart, true);

            // Only the left text is bold, and only for items outside a set or suite; the padding
            // and the quantity stay regular.
            if (printableDocumentItem.IsCompletOrSuiteItem == false)
            {
                bytes.AddRange(Printer.BoldOn);
            }

            bytes.AddRange(line.LeftTextInBytes);

            if (printableDocumentItem.IsCompletOrSuiteItem == false)
            {
                bytes.AddRange(Printer.BoldOff);
            }

            bytes.AddRange(line.BlankSpaceSizeBetweenTextsInBytes);
            bytes.AddRange(line.RightTextInBytes);

            // Receives the line's buffer before the closing line feed, so anything it adds comes
            // ahead of the line break.
            RegistrationNumberPrintManager.PrintAdditionalItemInfo(document, printableDocumentItem, bytes);

            bytes.AddRange(Printer.LineFeed);

            return bytes;
        }

        private string GetUnitOfMeasurementShortAsTextWithBlankSpacePrefix(int maxLengthUnitOfMeasurement, string unitOfMeasurementShort)
        {
            string unitOfMeasurementFinal = unitOfMeasurementShort.EmptyIfNull();
            // The pad count is the widest width minus this unit's length; because the widest is
            // taken over the same filtered items, with null counted as empty, it is never
            // negative.
            return Printer.BlankSpace(maxLengthUnitOfMeasurement - unitOfMeasurementFinal.Length, ' ') + unitOfMeasurementFinal;
        }

        /// <summary>
        /// This and the following overrides return empty sequences, so a bill of delivery prints no
        /// rounding, total price, recapitulation or exchange-rate data.
        /// </summary>
        protected override IEnumerable<byte> GetRoundingData(TPrintableDocumentBillOfDelivery document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetTotalPriceData(TPrintableDocumentBillOfDelivery document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetRecapitulationData(TPrintableDocumentBillOfDelivery document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetExchangeRateAndExchangeRateQuantityData(TPrintableDocumentBillOfDelivery document)
        {
            return Enumerable.Empty<byte>();
        }
    }
}
