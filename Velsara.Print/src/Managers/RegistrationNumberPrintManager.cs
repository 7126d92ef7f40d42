/*
 * Writes per-item detail lines to a byte list: registration number (batch or serial), expiration
 * date, warranty and, for registration-numbered items, the item note. GetPrintableData walks all
 * items of a document. PrintAdditionalItemInfo is public and writes into a caller's list, so other
 * printers can add these lines after their own item rows. Each detail begins with a line feed
 * rather than ending with one, which closes the preceding line and leaves the last line open.
 * Lines are indented by one space, or two for items flagged IsCompletOrSuiteItem.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Interfaces;
using Velsara.Common.Services;
using Velsara.Print.Models.Documents;
using System.Collections.Generic;
using System.Text;

namespace Velsara.Print.Managers
{
    public class RegistrationNumberPrintManager<TDataContainer> : BasePrintManager<TDataContainer>
        where TDataContainer : PrintableDocument
    {
        public override IEnumerable<byte> GetPrintableData(TDataContainer dataContainer)
        {
            var printableData = new List<byte>();

            foreach (var item in dataContainer.Items)
            {
                PrintAdditionalItemInfo(dataContainer, item, printableData);
            }

            return printableData;
        }

        public void PrintAdditionalItemInfo(TDataContainer document, PrintableDocumentItem item, List<byte> printableDocument)
        {
            // The extra space is added to the base indent of 1 in every detail, so these items
            // print at two spaces.
            var addToLeadingSpace = item.IsCompletOrSuiteItem ? 1 : 0;
            // The call order fixes the printed order: registration name and expiry, then warranty,
            // then note.
            GetRegistrationNumberData(item, printableDocument, addToLeadingSpace);
            GetWarrantyLengthData(item, printableDocument, addToLeadingSpace);
            GetItemNoteIfRegistrationNumber(document, item, printableDocument, addToLeadingSpace);

        }

        private void GetRegistrationNumberData(IPrintableRegistrationNumberDocumentItem item, List<byte> printableData, int addToLeadingSpace = 0)
        {
            // With no registration number, neither the name nor the expiry is printed, but
            // warranty lines can still appear.
            if (item.RegistrationNumberEnum == RegistrationNumberEnum.None)
            {
                return;
            }
            GetRegistrationNumberName(item, printableData, addToLeadingSpace);
            GetExpirationDate(item, printableData, addToLeadingSpace);
        }

        private void GetRegistrationNumberName(IPrintableRegistrationNumberDocumentItem item, List<byte> printableData, int addToLeadingSpace = 0)
        {
            if (item.RegistrationNumberName.IsNullOrWhiteSpace())
            {
                return;
            }
            printableData.AddRange(Printer.LineFeed);
            // Batch gets the "Batch" label, and any other non-None kind gets "SerialNumber".
            var registrationNumberNameText = (item.RegistrationNumberEnum == RegistrationNumberEnum.Batch
                ? GetLocalizedString("Batch")
                : GetLocalizedString("SerialNumber"))
                                             + Printer.BlankSpace(1, ' ') + item.RegistrationNumberName;
            // The indent is passed as a padding width to the printer's formatter instead of
            // prepending spaces here.
            printableData.AddRange(Printer.FormatLongStringWithLeftPadding(registrationNumberNameText, 1 + addToLeadingSpace));
        }

        private void GetExpirationDate(IPrintableRegistrationNumberDocumentItem item, List<byte> printableData, int addToLeadingSpace = 0)
        {
            // The expiry does not depend on the name check, so it prints even when the
            // registration name is blank.
            if (!item.ExpirationDate.HasValue)
            {
                return;
            }
            printableData.AddRange(Printer.LineFeed);
            printableData.AddRange(Printer.GetBytes(Printer.BlankSpace(1 + addToLeadingSpace, ' ')));
            printableData.AddRange(Printer.GetBytes(string.Format(GetLocalizedString("ExpirationShort"), ConvertDateAsPrintableString(item.ExpirationDate.Value))));
        }
        private void GetWarrantyLengthData(IPrintableRegistrationNumberDocumentItem item, List<byte> printableData, int addToLeadingSpace = 0)
        {
            // Skips when the unit is None, or when no length is set and the unit is not Lifelong.
            // So Lifelong without a length prints, Month without a length is skipped, and None is
            // always skipped.
            if ((!item.WarrantyLength.HasValue && item.WarrantyUnit != WarrantyUnitEnum.Lifelong) || item.WarrantyUnit == WarrantyUnitEnum.None)
            {
                return;
            }
            printableData.AddRange(Printer.LineFeed);
            var inflectionService = new InflectionService(ReceiptReportCultureInfo);
            // The fallback of 0 is only reached for Lifelong, whose text does not use the number.
            var timeParameter = item.WarrantyLength ?? 0;
            string resultText = null;
            switch (item.WarrantyUnit)
            {
                case WarrantyUnitEnum.Hour:
                    // The localized "Warranty" format takes the number and a unit word inflected
                    // for that number in the report culture, for example 2 with the plural month
                    // word.
                    resultText = string.Format(GetLocalizedString("Warranty"), timeParameter, inflectionService.GetInflectedHourWord(timeParameter));
                    break;
                case WarrantyUnitEnum.Day:
                    resultText = string.Format(GetLocalizedString("Warranty"), timeParameter, inflectionService.GetInflectedDayWord(timeParameter));
                    break;
                case WarrantyUnitEnum.Month:
                    resultText = string.Format(GetLocalizedString("Warranty"), timeParameter, inflectionService.GetInflectedMonthWord(timeParameter));
                    break;
                case WarrantyUnitEnum.Year:
                    resultText = string.Format(GetLocalizedString("Warranty"), timeParameter, inflectionService.GetInflectedYearWord(timeParameter));
                    break;
                case WarrantyUnitEnum.Lifelong:
                    // Lifelong fills the first placeholder with the localized lifelong word and
                    // leaves the unit slot empty.
                    resultText = string.Format(GetLocalizedString("Warranty"), GetLocalizedString("WarrantyUnitLifelong"), string.Empty);
                    break;
            }

            printableData.AddRange(Printer.GetBytes(Printer.BlankSpace(1 + addToLeadingSpace, ' ')));
            printableData.AddRange(Printer.GetBytes(resultText));
        }

        private void GetItemNoteIfRegistrationNumber(TDataContainer document, PrintableDocumentItem item, List<byte> printableData, int addToLeadingSpace = 0)
        {
            // The note prints only when the document enables item notes, the item has a
            // registration number and the note is not blank.
            if (!document.IsDocumentItemNotePrinted || item.RegistrationNumberEnum == RegistrationNumberEnum.None || item.Note.IsNullOrWhiteSpace())
            {
                return;
            }
            printableData.AddRange(Printer.LineFeed);
            printableData.AddRange(Printer.FormatLongStringWithLeftPadding(item.Note, 1 + addToLeadingSpace));
        }
    }
}
