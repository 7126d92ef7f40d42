/*
 * Prints issued corrective invoices with the issued-invoice base layout. The title depends on the
 * VAT payer version, and the invoice notice is suppressed for non-positive totals.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class IssuedInvoiceCorrectiveTaxDocumentPrintManager : IssuedInvoicePrintManagerBase
    {
        public IssuedInvoiceCorrectiveTaxDocumentPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(PrintableInvoice document)
        {
            return IsVatPayerPrintVersion(document) ? GetLocalizedString("IssuedInvoiceCorrectiveTaxDocument") : GetLocalizedString("IssuedInvoiceCorrectiveDocument");
        }

        protected override IEnumerable<byte> GetNoticeData(PrintableInvoice document)
        {
            // A correction totalling zero or less, for example -500, prints no notice. Only a
            // positive total falls through to the base notice with the company warning text.
            if (document.TotalPrice <= 0)
            {
                return Enumerable.Empty<byte>();
            }
            return base.GetNoticeData(document);
        }
    }
}
