/*
 * Shared layout for issued invoice managers. It adds a tax date line only in the VAT payer version
 * and a notice made from the company's invoice warning text. Subclasses supply the title and may
 * narrow when the notice appears.
 */
using System.Collections.Generic;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public abstract class IssuedInvoicePrintManagerBase : DocumentWithLiquidationsPrintManager<PrintableInvoice>
    {
        protected IssuedInvoicePrintManagerBase(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override IEnumerable<byte> GetDateTaxData(PrintableInvoice document)
        {
           List<byte> bytes = new List<byte>();
            // Documents not printed in the VAT payer version get no tax date line at all.
            if (!IsVatPayerPrintVersion(document))
            {
                return bytes;
            }
            
            bytes.AddRange(Printer.GetBytes(GetLocalizedString("PrintVatDate") + Printer.BlankSpace(1) + ConvertDateAsPrintableString(document.DateTax)));
            bytes.AddRange(Printer.LineFeed);
           
            return bytes;
        }

        /// <summary>
        /// Prints the company's invoice warning, wrapped by FormatLongString, without any
        /// condition. Subclasses override this method to filter it.
        /// </summary>
        protected override IEnumerable<byte> GetNoticeData(PrintableInvoice document)
        {
            List<byte> bytes = new List<byte>();

            bytes.AddRange(Printer.FormatLongString(document.Company.InvWarning));
            bytes.AddRange(Printer.LineFeed);
            
            return bytes;
        }
    }
}
