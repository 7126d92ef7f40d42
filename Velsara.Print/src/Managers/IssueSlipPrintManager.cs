/*
 * Prints issue slips with the default document layout and changes only a few sections. It supplies
 * the title, a note that the VAT figures are informational, an order-only symbols block and an
 * empty expanded issuer block. Because the class derives directly from DocumentPrintManager, it
 * does not use the liquidation sections.
 */
using System.Collections.Generic;
using Velsara.Common.Extensions;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class IssueSlipPrintManager : DocumentPrintManager<PrintableIssueSlip>
    {
        public IssueSlipPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(PrintableIssueSlip document)
        {
            return GetLocalizedString("IssueSlipNo");
        }

        protected override IEnumerable<byte> GetQuantificationVatInfoData()
        {
            List<byte> bytes = new List<byte>();
            // If the localized string is null, the fallback to an empty string keeps
            // FormatLongString from receiving null. Two line feeds then leave a blank line after
            // the note.
            bytes.AddRange(Printer.FormatLongString(GetLocalizedString("TheQuantificationOfVatIsForInformationOnly") ?? ""));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }

        /// <summary>
        /// Unlike documents with liquidations, prints only the received order number and date, with
        /// no variable or constant symbols, after a leading line feed.
        /// </summary>
        protected override IEnumerable<byte> GetSymbolsAndReceivedOrderInfoData(PrintableIssueSlip document)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ReceivedOrderNumber"), document.NumberOrder.EmptyIfNull()), false));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ReceivedOrderDate"), ConvertDateAsPrintableString(document.DateOrder)), false));
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }

        /// <summary>
        /// An empty list leaves out the expanded issuer section.
        /// </summary>
        protected override IEnumerable<byte> GetIssuedByUserExpandedData(PrintableIssueSlip document)
        {
            return new List<byte>();
        }
    }
}
