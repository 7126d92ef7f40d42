/*
 * Prints an advance-invoice tax document as an accountable document: it sets the title, feeds the
 * document's tax date into the inherited VAT-date line, and drops the expanded issued-by block.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class AdvanceInvoiceTaxDocumentPrintManager : AccountableDocumentPrintManager<PrintableAdvanceInvoiceTaxDocument>
    {
        public AdvanceInvoiceTaxDocumentPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(PrintableAdvanceInvoiceTaxDocument document)
        {
            return GetLocalizedString("AdvanceInvoiceTaxDocument");
        }

        protected override DateTimeOffset GetDateTax(PrintableAdvanceInvoiceTaxDocument document)
        {
            return (DateTimeOffset)document.DateTax;
        }

        protected override IEnumerable<byte> GetIssuedByUserExpandedData(PrintableAdvanceInvoiceTaxDocument document)
        {
            // An empty sequence removes this block from the printout without affecting the other
            // sections.
            return Enumerable.Empty<byte>();
        }
    }
}
