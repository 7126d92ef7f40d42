/*
 * Adapts the generic document printer to confirmations of received orders. It supplies the title,
 * prints a registration-date line in place of the plain date and prints an accepted-document
 * number line. It turns off the recapitulation, the expanded issued-by block and the not-VAT-payer
 * notice by returning empty output or false. The payment method comes from the base class's short
 * single-line helper.
 */
using Velsara.Common.Extensions;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Print.Managers
{
    public class ReceivedOrderPrintManager : DocumentPrintManager<PrintableReceivedOrder>
    {
        #region Constructors

        public ReceivedOrderPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        #endregion

        protected override string GetDocumentName(PrintableReceivedOrder document)
        {
            return GetLocalizedString("ConfirmationOfReceivedOrder");
        }

        protected override IEnumerable<byte> GetDateData(PrintableReceivedOrder document)
        {
            // Empty output drops the plain date; the registration date is printed through
            // GetDateRegistrationData instead.
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetDateRegistrationData(PrintableReceivedOrder document)
        {
            var data = new List<byte>();
            // Builds the localized label, one space and the date converted by the base date
            // formatter, followed by a line feed to end the row.
            data.AddRange(Printer.GetBytes(GetLocalizedString("DateOfRegistration") + Printer.BlankSpace(1, ' ') + ConvertDateAsPrintableString(document.DateRegistration)));
            data.AddRange(Printer.LineFeed);
            return data;
        }

        /// <summary>
        /// Returning false keeps the company-not-VAT-payer notice off this document.
        /// </summary>
        protected override bool IsCompanyIsNotVatPayerPrintAllowed()
        {
            return false;
        }

        protected override IEnumerable<byte> GetRecapitulationData(PrintableReceivedOrder document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetNumberOrder(PrintableReceivedOrder document)
        {
            var data = new List<byte>();
            // The document number is appended verbatim after the localized label and a single
            // space.
            data.AddRange(Printer.GetBytes(GetLocalizedString("AcceptedDocumentNo") + " " + document.Document));
            data.AddRange(Printer.LineFeed);
            return data;
        }

        protected override IEnumerable<byte> GetPaymentMethodShortVersionData(PrintableReceivedOrder document)
        {
            return GetPaymentMethodShortVersionDataLine(document);
        }

        protected override IEnumerable<byte> GetIssuedByUserExpandedData(PrintableReceivedOrder document)
        {
            return Enumerable.Empty<byte>();
        }
    }
}
