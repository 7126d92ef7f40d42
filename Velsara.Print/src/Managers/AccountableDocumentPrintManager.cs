/*
 * Generic print manager for accountable documents that adds the VAT-date line to a printout; the
 * date comes from GetDateTax, which subclasses supply, and all other sections come from
 * DocumentPrintManager.
 */
using System.Collections.Generic;
using System.Text;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class AccountableDocumentPrintManager<TDataContainer> : DocumentPrintManager<TDataContainer> where TDataContainer : PrintableAccountableDocument
    {
        public AccountableDocumentPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override IEnumerable<byte> GetDateTaxData(TDataContainer document)
        {
            List<byte> bytes = new List<byte>();

            // Versions not printed for a VAT payer get no tax-date line; an empty list is
            // returned, not null.
            if (!IsVatPayerPrintVersion(document))
            {
                return bytes;
            }

            bytes.AddRange((Printer.GetBytes(GetLocalizedString("PrintVatDate") + Printer.BlankSpace(1, ' ') + ConvertDateAsPrintableString(GetDateTax(document)))));
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }
    }
}
