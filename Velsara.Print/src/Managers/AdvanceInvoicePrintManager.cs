/*
 * Prints an advance invoice through the liquidations-document layout, supplying a localized title
 * and an extra explanatory paragraph after the recapitulation.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;
using System.Collections.Generic;

namespace Velsara.Print.Managers
{
    public class AdvanceInvoicePrintManager : DocumentWithLiquidationsPrintManager<PrintableAdvanceInvoice>
    {
        public AdvanceInvoicePrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {

        }

        protected override string GetDocumentName(PrintableAdvanceInvoice document)
        {
            return GetLocalizedString("AdvanceInvoice");
        }

        protected override IEnumerable<byte> GetRecapitulationAdditionalInfoText()
        {
            List<byte> bytes = new List<byte>();
            // The info text is wrapped by FormatLongString; the two line feeds after it end its
            // last line and leave one blank line before the next section.
            bytes.AddRange(Printer.FormatLongString(GetLocalizedString("AdvanceInvoiceRecapitulationInfoText"), false));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }
    }
}
